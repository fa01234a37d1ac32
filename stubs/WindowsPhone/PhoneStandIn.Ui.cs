// Stand-in glue of the phone platform, for the host (stubs/PhoneHost) and tests: what the user does on the screen
// (tap, type, select, back, the application bar, lock) and what the host reads to print the screen (the element
// tree, texts, the last visual state). Not part of the Windows Phone API. Each member runs on the UI thread.
namespace WindowsPhone
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using Microsoft.Phone.Controls;
    using Microsoft.Phone.Shell;

    public static partial class PhoneStandIn
    {
        /// <summary>Gets the app's root frame (the PhoneApplicationFrame created last), or null.</summary>
        public static PhoneApplicationFrame RootFrame => PhoneApplicationFrame.Current;

        /// <summary>Gets the page the root frame shows, or null.</summary>
        public static PhoneApplicationPage CurrentPage => RootFrame?.Content as PhoneApplicationPage;

        /// <summary>Gets the name of the state the last VisualStateManager.GoToState went to, or null.</summary>
        public static string LastVisualState => System.Windows.VisualStateManager.LastState;

        /// <summary>Raises PhoneApplicationService.Launching, as the phone does when the app starts.</summary>
        public static void Launch()
        {
            Invoke(() => PhoneApplicationService.Current?.RaiseLaunching());
        }

        /// <summary>Raises PhoneApplicationService.Deactivated; the phone then saves the application settings.</summary>
        public static void Deactivate()
        {
            Invoke(() => PhoneApplicationService.Current?.RaiseDeactivated());
            System.IO.IsolatedStorage.IsolatedStorageSettings.ApplicationSettings.Save();
        }

        /// <summary>Raises PhoneApplicationService.Activated.</summary>
        public static void Activate(bool isApplicationInstancePreserved)
        {
            Invoke(() => PhoneApplicationService.Current?.RaiseActivated(isApplicationInstancePreserved));
        }

        /// <summary>Raises PhoneApplicationService.Closing, as the phone does when the app ends; the phone then saves the application settings.</summary>
        public static void Close()
        {
            Invoke(() => PhoneApplicationService.Current?.RaiseClosing());
            System.IO.IsolatedStorage.IsolatedStorageSettings.ApplicationSettings.Save();
        }

        /// <summary>Navigates the root frame to a page URI ("/View/HomePage.xaml"); the navigation runs on the UI thread afterwards.</summary>
        public static void Navigate(string uri)
        {
            Invoke(() => RootFrame.Navigate(new Uri(uri, UriKind.Relative)));
        }

        /// <summary>The lock screen comes: the root frame raises Obscured (locked).</summary>
        public static void Lock()
        {
            Invoke(() => RootFrame?.RaiseObscured(true));
        }

        /// <summary>The lock screen goes: the root frame raises Unobscured.</summary>
        public static void Unlock()
        {
            Invoke(() => RootFrame?.RaiseUnobscured());
        }

        /// <summary>
        /// Presses the back key: the page's BackKeyPress and OnBackKeyPress, then GoBack unless the page cancelled.
        /// False when there is no page to go back to (the phone would close the app).
        /// </summary>
        public static bool PressBack()
        {
            bool handled = false;
            Invoke(() =>
            {
                var page = CurrentPage;
                if (page != null && page.PressBack())
                {
                    handled = true;
                }
                else if (RootFrame != null && RootFrame.CanGoBack)
                {
                    RootFrame.GoBack();
                    handled = true;
                }
            });
            return handled;
        }

        /// <summary>Finds a named element (or storyboard) of the shown page, in its XAML names or its tree; null if none.</summary>
        public static object Find(string name)
        {
            object found = null;
            Invoke(() =>
            {
                var page = CurrentPage;
                found = page == null ? null : page.FindName(name) ?? Descendants(page).OfType<FrameworkElement>().FirstOrDefault(e => e.Name == name);
            });
            return found;
        }

        /// <summary>
        /// Gets what an element holds in the tree, in order: a panel's children, a content control's content (an element,
        /// or the plain content such as a string), an items control's item trees, a border's or popup's child.
        /// </summary>
        public static IList<object> ChildrenOf(object element)
        {
            var list = new List<object>();
            var ui = element as UIElement;
            if (ui != null)
            {
                list.AddRange(ui.TreeChildren);
            }

            return list;
        }

        /// <summary>Gets every element under an element, depth first, parents before children.</summary>
        public static IEnumerable<UIElement> Descendants(UIElement root)
        {
            foreach (var child in ChildrenOf(root).OfType<UIElement>())
            {
                yield return child;
                foreach (var inner in Descendants(child))
                {
                    yield return inner;
                }
            }
        }

        /// <summary>Gets the items an items control shows (its ItemsSource's, else its Items); empty for other elements.</summary>
        public static IList<object> ItemsOf(object element)
        {
            return (element as ItemsControl)?.ShownItems ?? new List<object>();
        }

        /// <summary>Gets the text an element shows: a text block's or box's text, a password as dots, a content control's plain content, rich text, a header; else null.</summary>
        public static string TextOf(object element)
        {
            switch (element)
            {
                case TextBlock block:
                    return block.Text;
                case TextBox box:
                    return box.Text;
                case PasswordBox password:
                    return new string('*', (password.Password ?? string.Empty).Length);
                case RichTextBox rich:
                    return rich.PlainText;
                case ToggleSwitch toggle:
                    return toggle.Header?.ToString();
                case PivotItem item:
                    return item.Header as string;
                case ContentControl control:
                    return control.Content is UIElement ? null : control.Content?.ToString();
                case ContentPresenter presenter:
                    return presenter.Content as string;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Taps an element as a finger does: focus, MouseLeftButtonDown, ManipulationStarted, MouseLeftButtonUp,
        /// ManipulationCompleted and Tap (bubbling up the tree until handled), then a button's Click, a toggle switch's flip.
        /// </summary>
        public static void Tap(UIElement element)
        {
            Invoke(() =>
            {
                var control = element as Control;
                if (control != null && control.IsTabStop)
                {
                    control.Focus();
                }
                else if (!(element is TextBox) && !(element is PasswordBox))
                {
                    Control.Unfocus();
                }

                var started = new ManipulationStartedEventArgs { ManipulationContainer = element };
                var completed = new ManipulationCompletedEventArgs { ManipulationContainer = element };
                var down = new MouseButtonEventArgs();
                var up = new MouseButtonEventArgs();
                var tap = new GestureEventArgs();
                element.RaiseMouseLeftButtonDown(down);
                control?.RaiseControlTouch("ManipulationStarted", started);
                element.RaiseManipulationStarted(started);
                control?.RaiseControlTouch("MouseLeftButtonUp", up);
                element.RaiseMouseLeftButtonUp(up);
                control?.RaiseControlTouch("ManipulationCompleted", completed);
                element.RaiseManipulationCompleted(completed);
                control?.RaiseControlTouch("Tap", tap);
                element.RaiseTap(tap);
                if (element is ButtonBase button)
                {
                    button.PerformClick();
                }
                else if (element is ToggleSwitch toggle)
                {
                    toggle.Toggle();
                }
            });
        }

        /// <summary>Taps a link of the rich text the shown page holds, by the link's text (ignoring case): its Click; false if there is none.</summary>
        public static bool TapLink(string text)
        {
            bool tapped = false;
            Invoke(() =>
            {
                var page = CurrentPage;
                var link = page == null ? null : Descendants(page).OfType<RichTextBox>()
                    .SelectMany(r => r.Blocks.OfType<System.Windows.Documents.Paragraph>())
                    .SelectMany(p => p.Inlines.OfType<System.Windows.Documents.Hyperlink>())
                    .FirstOrDefault(h => string.Equals(h.Inlines.PlainText, text, StringComparison.OrdinalIgnoreCase));
                link?.RaiseClick();
                tapped = link != null;
            });
            return tapped;
        }

        /// <summary>Types into a text box or password box: focuses it and sets its text (TextChanged, two-way bindings follow).</summary>
        public static void Type(UIElement element, string text)
        {
            Invoke(() =>
            {
                (element as Control)?.Focus();
                if (element is TextBox box)
                {
                    box.Text = text;
                }
                else if (element is PasswordBox password)
                {
                    password.Password = text;
                }
                else
                {
                    throw new InvalidOperationException("Cannot type into " + element.GetType().Name);
                }
            });
        }

        /// <summary>Presses a key of the keyboard on an element: KeyDown then KeyUp (bubbling).</summary>
        public static void PressKey(UIElement element, Key key)
        {
            Invoke(() =>
            {
                element.RaiseKeyDown(new KeyEventArgs(key));
                element.RaiseKeyUp(new KeyEventArgs(key));
            });
        }

        /// <summary>Picks the item at an index: a selector's or pivot's SelectedIndex, a long list's SelectedItem, a multiselect list's item (toggled).</summary>
        public static void Select(UIElement element, int index)
        {
            Invoke(() =>
            {
                var items = ItemsOf(element);
                switch (element)
                {
                    case Selector selector:
                        selector.SelectedIndex = index;
                        break;
                    case LongListSelector list:
                        list.SelectedItem = items[index];
                        break;
                    case MultiselectList multi:
                        multi.Toggle(items[index]);
                        break;
                    default:
                        throw new InvalidOperationException("Cannot select in " + element.GetType().Name);
                }
            });
        }

        /// <summary>Gets the shown page's application bar buttons and then menu items (empty when the page has no bar).</summary>
        public static IList<IApplicationBarMenuItem> AppBarItems()
        {
            var items = new List<IApplicationBarMenuItem>();
            Invoke(() =>
            {
                var bar = CurrentPage?.ApplicationBar;
                if (bar != null)
                {
                    items.AddRange(bar.Buttons.OfType<IApplicationBarMenuItem>());
                    items.AddRange(bar.MenuItems.OfType<IApplicationBarMenuItem>());
                }
            });
            return items;
        }

        /// <summary>Clicks the shown page's application bar button or menu item with the text (ignoring case); false if there is none or it is disabled.</summary>
        public static bool ClickAppBar(string text)
        {
            bool clicked = false;
            Invoke(() =>
            {
                var item = AppBarItems().OfType<ApplicationBarMenuItem>().FirstOrDefault(i => string.Equals(i.Text, text, StringComparison.OrdinalIgnoreCase));
                clicked = item != null && item.IsEnabled;
                item?.PerformClick();
            });
            return clicked;
        }
    }
}
