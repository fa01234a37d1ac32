/*
 * Page whose only behaviour beyond loading its XAML is a button click that hands a fixed web
 * address to WebBrowserHelper.TryNavigateTo.
 */
using System;
using Microsoft.Phone.Controls;
using Cyvotra.Common;

namespace Cyvotra.View
{
    public partial class MyInfoPageDetails : PhoneApplicationPage
    {
        public MyInfoPageDetails()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            WebBrowserHelper.TryNavigateTo(new Uri("http://www.cyvotra.com"));
        }
    }
}
