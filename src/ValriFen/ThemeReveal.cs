/*
 * Plays a circular colour reveal over a WPF window whose content must be a Grid. It adds a
 * non-hit-testable overlay spanning that Grid and grows a circle of the target colour from the
 * given point. When the growth ends, it calls the caller's callback, fades in a moon or sun glyph,
 * then fades the whole overlay out and removes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace ValriFen
{
    public static class ThemeReveal
    {
        public static void Run(Window window, Point from, string targetHex, bool targetDark, Action afterReveal)
        {
            var rootGrid = window.Content as Grid;
            if (rootGrid == null)
                throw new InvalidOperationException("ThemeReveal requires the window content to be a Grid.");

            var overlayGrid = new Grid { IsHitTestVisible = false };
            // Spanning every row and column makes the overlay cover the whole root even when the
            // Grid is divided; a single-cell Grid needs no span.
            if (rootGrid.RowDefinitions.Count > 0)
                Grid.SetRowSpan(overlayGrid, rootGrid.RowDefinitions.Count);
            if (rootGrid.ColumnDefinitions.Count > 0)
                Grid.SetColumnSpan(overlayGrid, rootGrid.ColumnDefinitions.Count);
            rootGrid.Children.Add(overlayGrid);

            // targetHex must be a string ColorConverter accepts, such as "#1E1E1E", or this call
            // throws before any animation starts.
            var color = (Color)ColorConverter.ConvertFromString(targetHex);
            var fillBrush = new SolidColorBrush(color);

            var canvas = new Canvas();
            overlayGrid.Children.Add(canvas);

            // Window diagonal plus two pixels: an 800 by 600 window gives 1000 + 2 = 1002 for both
            // the width and height of the circle.
            double diag = Math.Sqrt(
                window.ActualWidth * window.ActualWidth +
                window.ActualHeight * window.ActualHeight) + 2;

            var circle = new Ellipse
            {
                Width = diag,
                Height = diag,
                Fill = fillBrush,
                IsHitTestVisible = false,
            };

            Canvas.SetLeft(circle, from.X - diag / 2);
            Canvas.SetTop(circle, from.Y - diag / 2);

            var transform = new ScaleTransform(0.001, 0.001, from.X, from.Y);
            circle.RenderTransform = transform;
            canvas.Children.Add(circle);

            var navIcon = new TextBlock
            {
                Text = targetDark ? "☾" : "☀",
                FontFamily = new FontFamily("Segoe UI Emoji"),
                FontSize = 26,
                FontWeight = FontWeights.Bold,
                Foreground = new SolidColorBrush(targetDark ? Colors.White : Colors.Black),
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                Opacity = 0,
                IsHitTestVisible = false,
            };
            overlayGrid.Children.Add(navIcon);

            var holdDuration = TimeSpan.FromMilliseconds(620);
            var navHold = TimeSpan.FromMilliseconds(520);
            var navFade = TimeSpan.FromMilliseconds(380);

            var expandEase = new CubicEase { EasingMode = EasingMode.EaseInOut };

            // Both axes share the duration and easing, so they stay in step and the circle stays
            // round.
            var expandX = new DoubleAnimation(0.001, 2.0, holdDuration) { EasingFunction = expandEase };
            var expandY = new DoubleAnimation(0.001, 2.0, holdDuration) { EasingFunction = expandEase };

            // Only the X animation's completion is handled; since both axes end together, the
            // follow-up runs once.
            expandX.Completed += (_, _) =>
            {
                // The callback runs while the overlay is still fully drawn, before any fade
                // starts.
                afterReveal();

                var fadeIn = new DoubleAnimation(0, 1, TimeSpan.FromMilliseconds(180));
                navIcon.BeginAnimation(UIElement.OpacityProperty, fadeIn);

                // The fade-out waits 180 + 520 = 700 ms after the glyph starts appearing, then
                // lasts 380 ms, so the overlay goes away about 1080 ms after the callback.
                var fadeOut = new DoubleAnimation(1, 0, navFade)
                {
                    BeginTime = fadeIn.Duration.TimeSpan + navHold,
                    EasingFunction = new CubicEase { EasingMode = EasingMode.EaseIn },
                };
                fadeOut.Completed += (_, _) => rootGrid.Children.Remove(overlayGrid);
                overlayGrid.BeginAnimation(UIElement.OpacityProperty, fadeOut);
            };

            transform.BeginAnimation(ScaleTransform.ScaleXProperty, expandX);
            transform.BeginAnimation(ScaleTransform.ScaleYProperty, expandY);
        }
    }
}
