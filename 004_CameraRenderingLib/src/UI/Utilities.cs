/*
 * Stateless helpers for the video UI. They list enum values by reflection and build the
 * isolated-storage path from the app manifest. They convert orientation angles to radians and
 * normalize them into 0 to 359. They compute where a rotated frame sits in a display rectangle for
 * each Stretch mode, and the XNA tick length for a frame rate. Most orientation helpers accept
 * only right angles and throw ArgumentException on anything else.
 */
using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using Microsoft.Xna.Framework;
using Cyvotra.Vpwp7.UI;

namespace Cyvotra.Vpwp7.UI
{
    static class Utilities
    {
        /// <summary>
        /// Throws ArgumentException unless T is an enum.
        /// </summary>
        public static IEnumerable<T> GetEnumValues<T>()
        {
            Type enumType = typeof(T);

            if (!enumType.IsEnum)
            {
                throw new ArgumentException("Type is not an enum type");
            }

            // Only the enum's constants are literal fields, so the instance field that holds an
            // enum value is excluded. The query is deferred and runs each time the result is
            // enumerated.
            var enumValues = from FieldInfo field in enumType.GetFields()
                            where field.IsLiteral
                            select (T)field.GetValue(enumType);

            return enumValues;
        }

        // Returns the isolated storage path to the App's local data folder
        public static string GetIsolatedStoragePath()
        {
            string ret = string.Empty;
            // Reads the manifest from the app package; a missing file throws, and more than one
            // App element makes SingleOrDefault throw.
            var manifest = System.Xml.Linq.XElement.Load("WMAppManifest.xml");
            var appElement = (from m in manifest.Descendants("App")
                              select m).SingleOrDefault();

            if (appElement != null)
            {
                // Derive the IsolatedStorage path
                string productID = appElement.Attribute("ProductID").Value;
                // Only the surrounding braces are removed, so "{id}" becomes "id" inside the
                // returned path.
                productID = productID.TrimStart(new char[] { '{' });
                productID = productID.TrimEnd(new char[] { '}' });

                ret = "\\Applications\\Data\\" + productID + "\\Data\\IsolatedStore";
            }

            // The result is an empty string when the manifest has no App element.
            return ret;
        }

        /// <summary>
        /// Only these exact values are accepted, so 450 or -90 throws; pass the angle through
        /// OrientationDegrees0To360 first if it may be out of range.
        /// </summary>
        public static float DegreesOrientationToRadians(int degrees)
        {
            float ret;

            switch (degrees)
            {
                case 0:
                case 360:
                    ret = 0.0f;
                    break;
                case 90:
                    ret = (float)Math.PI / 2.0f;
                    break;
                case 180:
                    ret = (float)Math.PI;
                    break;
                case 270:
                    ret = (float)Math.PI * 3.0f / 2.0f;
                    break;
                default:
                    throw new ArgumentException("Not a supported orientation angle");
            }

            return ret;
        }

        public static void CalculateScaleAndPosition(Stretch FillMode, int orientationDegrees, int frameWidth,
            int frameHeight, Rectangle displayRect, out Vector2 outOrigin, out float outScaleFactor)
        {
            Vector2 origin = new Vector2();
            float scale = 1.0f;

            // Swap dimensions they are now portrait if rotated.
            int abs = Math.Abs(orientationDegrees % 180);
            // C# % keeps the dividend's sign, so -90 and 270 both give 90 after Math.Abs, while 45
            // reaches the throw.
            if (abs == 0)
            {
                // 0 or 180, do nothing.
            }
            else if (abs == 90)
            {
                int tmp = frameHeight;
                frameHeight = frameWidth;
                frameWidth = tmp;
            }
            else 
            {
                throw new ArgumentException("Not a supported orientation angle");
            }

            // Computed after the swap. Example: a 640x480 frame at 90 degrees becomes 480x640; in
            // an 800x480 display the factors are 800/480≈1.667 and 480/640=0.75, so Uniform uses
            // 0.75 and UniformToFill 1.667.
            float widthScaleFactor = (float)displayRect.Width / (float)frameWidth;
            float heightScaleFactor = (float)displayRect.Height / (float)frameHeight;

            switch (FillMode)
            {
                case Stretch.None:
                case Stretch.Fill:
                    throw new NotSupportedException("Stretch.None & Stretch.Fill not currently supported");
                case Stretch.Uniform:
                    scale = Math.Min(widthScaleFactor, heightScaleFactor);
                    // Width/2 is integer division before X is added, so for odd widths the center
                    // is rounded down.
                    origin.X = displayRect.X + displayRect.Width / 2;
                    origin.Y = displayRect.Y + displayRect.Height / 2;
                    break;
                case Stretch.UniformToFill:
                    scale = Math.Max(widthScaleFactor, heightScaleFactor);
                    origin.X = displayRect.X + displayRect.Width / 2;
                    origin.Y = displayRect.Y + displayRect.Height / 2;
                    break;
                default:
                    // Any unlisted mode leaves the scale at 1 and the origin at (0,0).
                    break;
            }

            outOrigin = origin;
            outScaleFactor = scale;
        }

        /// <summary>
        /// Unlike CalculateScaleAndPosition, only the exact angles 0, 90, 180 and 270 are accepted
        /// here.
        /// </summary>
        public static Rectangle CalculateScreenPos(Stretch FillMode, int orientationDegrees,int frameWidth,
            int frameHeight, int renderWidth, int renderHeight)
        {
            Rectangle ret = new Rectangle();

            int frameDisplayWidth = 0;
            int frameDisplayHeight = 0;

            switch (orientationDegrees)
            {
                case 0:
                case 180:
                    frameDisplayWidth = frameWidth;
                    frameDisplayHeight = frameHeight;
                    break;
                case 90:
                case 270:
                    frameDisplayWidth = frameHeight;
                    frameDisplayHeight = frameWidth;
                    break;
                default:
                    throw new ArgumentException("Not a supported orientation angle");
            }

            float widthScaleFactor = (float)renderWidth / (float)frameDisplayWidth;
            float heightScaleFactor = (float)renderHeight / (float)frameDisplayHeight;

            switch (FillMode)
            {
                case Stretch.Fill:
                    ret.X = 0;
                    ret.Y = 0;
                    ret.Width = renderWidth;
                    ret.Height = renderHeight;
                    break;
                case Stretch.None:
                    // The frame is centered unscaled, so X or Y goes negative when the frame is
                    // larger than the render area.
                    ret.X = (renderWidth - frameDisplayWidth) / 2;
                    ret.Y = (renderHeight - frameDisplayHeight) / 2;
                    ret.Width = frameDisplayWidth;
                    ret.Height = frameDisplayHeight;
                    break;
                case Stretch.Uniform:
                    // Example: a 640x480 frame at 0 degrees in 800x480 gives factors 1.25 and 1.0,
                    // so the else branch yields Width 640, Height 480, X 80, Y 0.
                    if (widthScaleFactor <= heightScaleFactor)
                    {
                        ret.X = 0;
                        ret.Width = renderWidth;
                        ret.Height = (int)(frameDisplayHeight * widthScaleFactor);
                        ret.Y = (renderHeight - ret.Height) / 2;
                    }
                    else
                    {
                        ret.Y = 0;
                        ret.Height = renderHeight;
                        ret.Width = (int)(frameDisplayWidth * heightScaleFactor);
                        ret.X = (renderWidth - ret.Width) / 2;
                    }
                    break;
                case Stretch.UniformToFill:
                    // The same 640x480 frame in 800x480 takes this branch: Width 800, Height
                    // (int)(480*1.25)=600, Y (480-600)/2=-60, so the rectangle extends past the
                    // top and bottom.
                    if (widthScaleFactor >= heightScaleFactor)
                    {
                        ret.X = 0;
                        ret.Width = renderWidth;
                        ret.Height = (int)(frameDisplayHeight * widthScaleFactor);
                        ret.Y = (renderHeight - ret.Height) / 2;
                    }
                    else
                    {
                        ret.Y = 0;
                        ret.Height = renderHeight;
                        ret.Width = (int)(frameDisplayWidth * heightScaleFactor);
                        ret.X = (renderWidth - ret.Width) / 2;
                    }
                    break;
                default:
                    // An unlisted mode returns an empty rectangle at 0,0.
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Maps a page orientation to a rotation in degrees; any other value, such as PortraitDown
        /// or plain Landscape, throws.
        /// </summary>
        public static int CalculatePhoneOrientationOffset(Microsoft.Phone.Controls.PageOrientation pageOrientation)
        {
            int ret = 0;

            switch (pageOrientation)
            {
                case Microsoft.Phone.Controls.PageOrientation.LandscapeLeft:
                    ret = 90;
                    break;
                case Microsoft.Phone.Controls.PageOrientation.LandscapeRight:
                    ret = 270;
                    break;
                case Microsoft.Phone.Controls.PageOrientation.Portrait:
                case Microsoft.Phone.Controls.PageOrientation.PortraitUp:
                    ret = 0;
                    break;
                default:
                    throw new ArgumentException("CalculatePhoneOrientationOffset: unsupported orientation", "pageOrientation");
            }

            return ret;
        }

        public static int OrientationDegrees0To360(int orientationDegrees)
        {
            // % keeps the sign, so the correction step maps -90 to 270, while 450 gives 90 and 360
            // gives 0.
            int retVal = orientationDegrees % 360;

            if (retVal < 0)
            {
                retVal += 360;
            }

            return retVal;
        }

        /// <summary>
        /// A tick is 100 nanoseconds, as in TimeSpan; the constants truncate, so the 15, 30 and 60
        /// frame rates give 666666, 333333 and 166666 ticks.
        /// </summary>
        internal static class XnaTickCalculator
        {
            public const int TicksPerSecond = 10000000;
            public const int Ticks15FramesPerSecond = TicksPerSecond/15;
            public const int Ticks30FramesPerSecond = TicksPerSecond/30;
            public const int Ticks60FramesPerSecond = TicksPerSecond/60;
            public static int TicksForFramesPerSecond(double framesPerSecond)
            {
                // The quotient is truncated toward zero, so 30.0 frames per second gives 333333
                // ticks.
                int ticks = (int)((double)TicksPerSecond/framesPerSecond);
                return ticks;
            }
        }
    }
}
