/*
 * Builds a fixed-size, centred warning dialog entirely in code: a red-bordered panel holding a
 * bold title, a wrapped message and a right-aligned row of buttons. The window, panel and message
 * colours come from ThemeManager by key, while the red accents are fixed values. When a URL is
 * given, the row offers buttons that pass the site root or the full URL to the shell to open,
 * followed by a close button; without a URL it holds only the close button.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ValriFen.Services;

namespace ValriFen
{
    public sealed class BlockWindow : Window
    {
        /// <summary>
        /// The title argument fills the red heading, not the window caption, which is set to a
        /// fixed string just below; url decides which button row is built.
        /// </summary>
        public BlockWindow(string title, string message, string url = null)
        {
            Title = "Site web bloqué";
            WindowStyle = WindowStyle.ToolWindow;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            Width = 520;
            // The width stays at 520 while the height follows the content, so a long message makes
            // the window taller rather than wider.
            SizeToContent = SizeToContent.Height;
            Icon = new BitmapImage(new Uri("pack://application:,,,/Assets/ELMERATool_logo_colored.ico"));
            Background = ThemeManager.Brush("BgPanel");
            var border = new Border
            {
                Background = ThemeManager.Brush("BgElement"),
                BorderBrush = new SolidColorBrush(Color.FromRgb(255, 93, 93)),
                BorderThickness = new Thickness(1),
                Padding = new Thickness(24)
            };
            var stack = new StackPanel();
            stack.Children.Add(new TextBlock
            {
                Text = title,
                FontWeight = FontWeights.Bold,
                FontSize = 17,
                Foreground = new SolidColorBrush(Color.FromRgb(255, 93, 93)),
                TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(0, 0, 0, 12)
            });
            stack.Children.Add(new TextBlock
            {
                Text = message,
                FontSize = 13,
                Foreground = ThemeManager.Brush("FgPrimary"),
                TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(0, 0, 0, 20)
            });

            // A null or empty url takes the else branch, which has only the close button.
            if(!string.IsNullOrEmpty(url))
            {
                var btns = new StackPanel
                {
                    Orientation = Orientation.Horizontal,
                    HorizontalAlignment = HorizontalAlignment.Right
                };
                string rootDomain = new Uri(url).GetLeftPart(UriPartial.Authority);
                var btnRequest = new Button
                {
                    Content = "Demande",
                    Width = 80,
                    Height = 36,
                    Margin = new Thickness(0, 0, 8, 0),
                    FontWeight = FontWeights.Bold
                };
                btnRequest.Click += (s, e) =>
                {
                    try
                    {
                        // UseShellExecute hands the address to its default handler; any exception
                        // from starting it is swallowed, so a failed start leaves the dialog open
                        // and unchanged.
                        Process.Start(new ProcessStartInfo(rootDomain)
                        { UseShellExecute = true });
                    }
                    catch
                    {
                    }
                };
                btns.Children.Add(btnRequest);
                var btnAllow = new Button
                {
                    Content = "Débloquer",
                    Width = 210,
                    Height = 36,
                    Margin = new Thickness(0, 0, 10, 0),
                    Background = new SolidColorBrush(Color.FromRgb(0, 153, 61)),
                    FontWeight = FontWeights.Bold
                };
                btnAllow.Click += (s, e) =>
                {
                    try
                    {
                        // Opens the full url, path and query included, unlike the root-only
                        // address used by the request button.
                        Process.Start(new ProcessStartInfo(url)
                        { UseShellExecute = true });
                    }
                    catch
                    {
                    }
                };
                btns.Children.Add(btnAllow);
                var btnClose = new Button
                {
                    Content = "Fermer",
                    Width = 110,
                    Height = 36
                };
                // Close only dismisses this dialog and sets no result value.
                btnClose.Click += (s, e) => Close();
                btns.Children.Add(btnClose);
                stack.Children.Add(btns);
            }
            else
            {
                var btns = new StackPanel
                {
                    Orientation = Orientation.Horizontal,
                    HorizontalAlignment = HorizontalAlignment.Right
                };
                var btnClose = new Button
                {
                    Content = "Fermer",
                    Width = 110,
                    Height = 36
                };
                btnClose.Click += (s, e) => Close();
                btns.Children.Add(btnClose);
                stack.Children.Add(btns);
            }

            // The stack becomes the border's only child, and the border becomes the window's
            // entire content.
            border.Child = stack;
            Content = border;
        }
    }
}
