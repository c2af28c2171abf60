/*
 * Lets the user create a goal of one of three kinds, either on individually chosen days or
 * repeating on selected weekdays between two dates. The navigation parameter picks the goal kind,
 * and the page presets the date range to today through one year later. The radio buttons switch
 * which input panel is visible, and the add handler uses that visibility to choose the mode.
 * Single days are compiled by selectionGrid, which is also the page's DataContext, while weekday
 * goals go to App.DataModel.compileWeekDays. On success either path moves to CalendarView;
 * otherwise it shows a localized error.
 */
using System;
using Windows.ApplicationModel.Resources;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI;
using Windows.UI.Popups;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Navigation;

namespace FitnessDiary
{
    public sealed partial class Add : Page
    {
        //The type of the goal (bool, number, time)
        public DataModel.typeOfGoal type = DataModel.typeOfGoal.boolGoal;
        // selection Grid
        public dynamicSelectionGrid selectionGrid = new dynamicSelectionGrid();
        public Add()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Wird aufgerufen, wenn diese Seite in einem Rahmen angezeigt werden soll.
        /// </summary>
        /// <param name="e">Ereignisdaten, die beschreiben, wie diese Seite erreicht wurde.  
        /// Dieser Parameter wird normalerweise zum Konfigurieren der Seite verwendet.</param>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // Subscribes on each arrival so App.width keeps following the window while this page
            // is shown.
            mainGrid.SizeChanged += mainGrid_SizeChanged;
            DateTime thisDay = DateTime.Now;

            // Rebuilding the date from year, month and day drops the time of day, so 14:30 today
            // becomes 00:00 today, and the end date becomes the same day one year later.
            fromDatePicker.Date = new DateTime(thisDay.Year, thisDay.Month, thisDay.Day);
            toDatePicker.Date = fromDatePicker.Date.AddYears(1);
            // A parameter other than "1", "2" or "3" matches no case, so type keeps its current
            // value, which is boolGoal for a new page.
            switch (e.Parameter.ToString()) {
                case "1":
                    type = DataModel.typeOfGoal.boolGoal;
                    break;
                case "2":
                    type = DataModel.typeOfGoal.numberGoal;
                    break;
                case "3":
                    type = DataModel.typeOfGoal.timeGoal;
                    break;
            }

            // Bindings on the page read from selectionGrid, the same instance that later compiles
            // the single-day goals.
            DataContext = selectionGrid;
            everyRadio.IsChecked = true;
            App.currentSettings.setBackground(mainGrid);
        }

        private async void addButton_Click(object sender, RoutedEventArgs e)
        {
            ResourceLoader resourceLoader = ResourceLoader.GetForCurrentView();
            //Check if the name is valid
            if (addNameTextBox.Text == "")
            {
                MessageDialog messageDialog = new MessageDialog(resourceLoader.GetString("ADD_insertNameError"));
                await messageDialog.ShowAsync();
            }
            else
            {
                //For selected days
                if (everyWeekStackPanel.Visibility == Visibility.Collapsed)

                {
                   
                        // A false result is reported as a limit error; on success the page moves
                        // to the calendar view.
                        if (!selectionGrid.compileSingleDays(type, addNameTextBox.Text, addDescriptionTextBox.Text))
                        {
                            MessageDialog messageDialog = new MessageDialog(resourceLoader.GetString("ADD_limitError"));
                            await messageDialog.ShowAsync();
                        }
                        else Frame.Navigate(typeof(CalendarView));
                    
                        
                    
                }
                //For many days
                else
                {

                    // Day flags are passed Sunday first through Saturday, indexes 0 to 6, the same
                    // numbering as System.DayOfWeek; a false result is reported as out of bounds.
                    if(!App.DataModel.compileWeekDays(type, addNameTextBox.Text, addDescriptionTextBox.Text,fromDatePicker.Date, toDatePicker.Date, new bool[] { sundayCheckBox.IsChecked.Value, mondayCheckBox.IsChecked.Value, tuesdayCheckBox.IsChecked.Value, wednesdayCheckBox.IsChecked.Value, thursdayCheckBox.IsChecked.Value, fridayCheckBox.IsChecked.Value, saturdayCheckBox.IsChecked.Value }))
                    {
                        MessageDialog messageDialog = new MessageDialog(resourceLoader.GetString("ADD_outOfBoundsError"));
                        await messageDialog.ShowAsync();
                    }
                    else Frame.Navigate(typeof(CalendarView));
                }
                
            }

            
        }


        /// <summary>
        /// Shows the weekday panel and hides the single-day grid, which puts the add handler into
        /// weekday mode.
        /// </summary>
        private void everyRadio_Click(object sender, RoutedEventArgs e)
        {
            singleDaysGrid.Visibility = Visibility.Collapsed;
            everyWeekStackPanel.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Collapsing the weekday panel here is what the add handler checks to choose single-day
        /// mode.
        /// </summary>
        private void singleRadio_Click(object sender, RoutedEventArgs e)
        {
            everyWeekStackPanel.Visibility = Visibility.Collapsed;
            singleDaysGrid.Visibility = Visibility.Visible;            
        }

        private void DatePicker_DateChanged(object sender, DatePickerValueChangedEventArgs e)
        {

        }

        private void mainGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Stores the full window width, not the grid's new size.
            App.width = Window.Current.Bounds.Width;
        }

        private void backButton_Click(object sender, RoutedEventArgs e)
        {
            // Goes back only when the window content is a Frame that has history; otherwise the
            // click does nothing.
            Frame frame = Window.Current.Content as Frame;
            if (frame != null && frame.CanGoBack)
            {
                frame.GoBack();
            }
        }
    }

}
