/*
 * Shows the calendar page. On each navigation it loads the settings, reads the window width into
 * the shared App.width if it is not set yet, and builds the shared App.calendar if it has no grid.
 * It then labels the weekday header starting on Monday or Sunday. All sizes come from App.width in
 * scaleUI, which runs on navigation and on every resize of mainGrid. Three buttons move the
 * calendar with calendarInit(1), (-1) or (0), and the others send the frame to other pages.
 */
using System;
using Windows.ApplicationModel.Resources;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Navigation;

namespace FitnessDiary
{
    // Kalenderansicht
    public sealed partial class CalendarView : Page
    {
        public CalendarView()
        {
            this.InitializeComponent();
            // The frame keeps this page in its cache, so OnNavigatedTo runs again on the same
            // object and its controls keep their state between visits.
            this.NavigationCacheMode = NavigationCacheMode.Enabled;
        }

        // wird vor dem Anzeigen der Seite aufgerufen
        protected override async void OnNavigatedTo(NavigationEventArgs e)
        {
            // Awaited first because startDay and the background below are read from the loaded
            // settings.
            await App.currentSettings.loadSettingsAsync();

            // Width is taken from the window only while it is still zero, which is the first
            // visit; later changes arrive through mainGrid_SizeChanged.
            if (App.width == 0)
            {
                App.bounds = Windows.UI.Xaml.Window.Current.Bounds;
                App.width = App.bounds.Width;
            }
            // The calendar is built for the current period only when it has no grid yet, so coming
            // back to the page keeps the period that was shown.
            if (App.calendar.calendarGrid == null) App.calendar.calendarInit(0);

            var resLoader = ResourceLoader.GetForCurrentView();
            // startDay 0 puts Monday in the first column; any other value starts the week on
            // Sunday.
            if (App.currentSettings._settings.startDay == 0)
            {
                firstDayLabel.Text = resLoader.GetString("CALENDARVIEW_mondayLabel");
                secondDayLabel.Text = resLoader.GetString("CALENDARVIEW_tuesdayLabel");
                thirdDayLabel.Text = resLoader.GetString("CALENDARVIEW_wednesdayLabel");
                fourthDayLabel.Text = resLoader.GetString("CALENDARVIEW_thursdayLabel");
                fifthDayLabel.Text = resLoader.GetString("CALENDARVIEW_fridayLabel");
                sixthDayLabel.Text = resLoader.GetString("CALENDARVIEW_saturdayLabel");
                seventhDayLabel.Text = resLoader.GetString("CALENDARVIEW_sundayLabel");
            }
            else
            {
                firstDayLabel.Text = resLoader.GetString("CALENDARVIEW_sundayLabel");
                secondDayLabel.Text = resLoader.GetString("CALENDARVIEW_mondayLabel");
                thirdDayLabel.Text = resLoader.GetString("CALENDARVIEW_tuesdayLabel");
                fourthDayLabel.Text = resLoader.GetString("CALENDARVIEW_wednesdayLabel");
                fifthDayLabel.Text = resLoader.GetString("CALENDARVIEW_thursdayLabel");
                sixthDayLabel.Text = resLoader.GetString("CALENDARVIEW_fridayLabel");
                seventhDayLabel.Text = resLoader.GetString("CALENDARVIEW_saturdayLabel");
            }

            this.DataContext = App.calendar;
            // Resets the selection on every visit, because the cached page would otherwise keep
            // the last choice.
            selectTypeComboBox.SelectedIndex = 0;

            scaleUI();
            App.currentSettings.setBackground(mainGrid);

            // the cached page keeps its handler from an earlier visit, so it is not added twice
            mainGrid.SizeChanged -= mainGrid_SizeChanged;
            mainGrid.SizeChanged += mainGrid_SizeChanged;
        }

        // alle UI Elemente an die Screengröße anpassen
        private void scaleUI()
        {
            calendarGridRowDefinition.Height = new GridLength(App.width / 3.5);

            double widthDayDouble = Math.Round(App.width / 12);

            calendarTopBorder.Height = widthDayDouble + 10;
            calendarDarkLineBorder.Margin = new Thickness(0, widthDayDouble + 5, 0, 0);
            calendarDaysGrid.Height = widthDayDouble + 10;

            firstDayColumnDefinition.Width = new GridLength(widthDayDouble);
            secondDayColumnDefinition.Width = new GridLength(widthDayDouble);
            thirdDayColumnDefinition.Width = new GridLength(widthDayDouble);
            fourthDayColumnDefinition.Width = new GridLength(widthDayDouble);
            fifthDayColumnDefinition.Width = new GridLength(widthDayDouble);
            sixthDayColumnDefinition.Width = new GridLength(widthDayDouble);
            seventhDayColumnDefinition.Width = new GridLength(widthDayDouble);
            selectTypeComboBox.Width = App.width;
        }

        // weiter
        private void nextButton_Click(object sender, RoutedEventArgs e)
        {
            App.calendar.calendarInit(1);
        }

        // zurück
        private void previousButton_Click(object sender, RoutedEventArgs e)
        {
            App.calendar.calendarInit(-1);
        }

        // aktuellen Zeitraum anzeigen
        private void monthButton_Click(object sender, RoutedEventArgs e)
        {
            App.calendar.calendarInit(0);
        }

        // öffnet die Seite zum Hinzufügen für den gewählten Typ
        private void ComboBoxItem_GotFocus(object sender, RoutedEventArgs e)
        {
            // A Tag of 4 stays on this page; any other Tag is passed to Add as the navigation
            // parameter. The Tag must hold an integer, or int.Parse throws.
            if (int.Parse(((ComboBoxItem)sender).Tag.ToString()) == 4) return;
            this.Frame.Navigate(typeof(Add), ((ComboBoxItem)sender).Tag);
        }

        // zur Liste aller Trainingsziele
        private void showAllGoalsButton_Click(object sender, RoutedEventArgs e)
        {
            this.Frame.Navigate(typeof(MainPage));
        }

        // zu den Einstellungen
        private void settingsButton_Click(object sender, RoutedEventArgs e)
        {
            this.Frame.Navigate(typeof(Settings));
        }

        // zu „Über diese App“
        private void aboutButton_Click(object sender, RoutedEventArgs e)
        {
            this.Frame.Navigate(typeof(FitnessDiary.About));
        }

        private void mainGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The new window width is read before scaleUI so that every size follows it, and then
            // the calendar is rebuilt with the argument 42.
            App.width = Window.Current.Bounds.Width;
            scaleUI();
            App.calendar.calendarInit(42);
        }
    }
}
