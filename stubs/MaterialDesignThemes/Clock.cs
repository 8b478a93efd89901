// Stand-in for MaterialDesignThemes.Wpf.Clock (MaterialDesignThemes is not served here): picks a time of day.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace MaterialDesignThemes.Wpf
{
    /// <summary>
    /// Hour and minute pickers over Time; picking keeps Time's date and seconds.
    /// </summary>
    public class Clock : UserControl
    {
        public static readonly DependencyProperty TimeProperty =
            DependencyProperty.Register(nameof(Time), typeof(DateTime), typeof(Clock),
                new FrameworkPropertyMetadata(default(DateTime), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    (d, e) => ((Clock)d).ShowTime()));

        private readonly ComboBox hours = new ComboBox { ItemsSource = Enumerable.Range(0, 24).ToList() };
        private readonly ComboBox minutes = new ComboBox { ItemsSource = Enumerable.Range(0, 60).ToList() };
        private bool showing;

        public Clock()
        {
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(hours);
            panel.Children.Add(new TextBlock { Text = ":", VerticalAlignment = VerticalAlignment.Center });
            panel.Children.Add(minutes);
            Content = panel;

            ShowTime();
            hours.SelectionChanged += (s, e) => PickTime();
            minutes.SelectionChanged += (s, e) => PickTime();
        }

        public DateTime Time
        {
            get => (DateTime)GetValue(TimeProperty);
            set => SetValue(TimeProperty, value);
        }

        private void ShowTime()
        {
            showing = true;
            hours.SelectedItem = Time.Hour;
            minutes.SelectedItem = Time.Minute;
            showing = false;
        }

        private void PickTime()
        {
            if (showing) return;
            Time = Time.Date + new TimeSpan((int)hours.SelectedItem, (int)minutes.SelectedItem, Time.Second);
        }
    }
}
