/*
 * Inert IVoicemailFacade whose playback never starts and whose stop always reports success.
 */
using System;

namespace Cyvotra.Services.Facades
{
  public class NullVoicemailFacade : IVoicemailFacade
  {
    public TimeSpan Duration { get; set; }

    /// <summary>
    /// Never raised here.
    /// </summary>
    public event EventHandler ProgressChanged;
    public bool StartPlayback()
    {
      return false;
    }

    public bool StopPlayback()
    {
      return true;
    }
  }
}
