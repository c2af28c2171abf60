/*
 * A page that lists fitness goals, either all of them or only those for one date passed in as the
 * navigation parameter, and routes taps to the add, day-detail and full-detail pages. The text
 * shown in dayTextBlock doubles as the mode flag: the localized all-goals string means the full
 * list, and any other text means a day view. The delete and item handlers read that flag, and in
 * day mode they use the dayDate stored on navigation. Because the page instance is cached,
 * OnNavigatedTo rebuilds all of this state on every visit.
 */
using System;
using System.Collections.ObjectModel;
using FitnessDiary.DataModel;

using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Navigation;
using Windows.ApplicationModel.Resources;
using FitnessDiary.HelperClasses;
using Windows.Foundation;

namespace FitnessDiary
{
    public sealed partial class MainPage : Page
    {

        private ObservableCollection<Goal> goals;
        private DateTime dayDate;
        private ResourceLoader loader;

        public MainPage()
        {
            this.InitializeComponent();
            // Required caching reuses one page instance, so the fields keep their values between
            // visits until OnNavigatedTo overwrites them.
            NavigationCacheMode = NavigationCacheMode.Required;
        }

        protected async override void OnNavigatedTo(NavigationEventArgs e)
        {
            // the cached page keeps its handler from an earlier visit, so it is not added twice
            mainGrid.SizeChanged -= mainGrid_SizeChanged;
            mainGrid.SizeChanged += mainGrid_SizeChanged;
            // App.width is written by mainGrid_SizeChanged, so the combo box takes the width last
            // recorded.
            selectTypeComboBox.Width = App.width;




            // The full goal list is always loaded first and is replaced below when a date is
            // passed in.
            goals = await App.DataModel.GetGoals();

            loader = ResourceLoader.GetForCurrentView();
            dayTextBlock.Text = loader.GetString("MAIN_allGoals");

            if (e.Parameter != null)
            {


                // The parameter must be a boxed DateTime, or this cast throws.
                dayDate = (DateTime)e.Parameter;

                goals = App.DataModel.GetGoalsByDate(dayDate);
                // Setting the date text here switches the page to day mode for the delete and item
                // handlers.
                dayTextBlock.Text = dayDate.ToString("dd.MM.yyyy");
            }



            this.DataContext = goals;

            // Resetting the selection brings the combo box back to its first item on each visit.
            selectTypeComboBox.SelectedIndex = 0;

            App.currentSettings.setBackground(mainGrid);
        }



        private void addGoalButton_Click(object sender, RoutedEventArgs e)
        {
            this.Frame.Navigate(typeof(Add));
        }

        private async void ItemDeleteButton_Click(object sender, RoutedEventArgs e)
        {
            // The list is disabled while the data model is busy, so another tap cannot start a
            // second delete.
            itemsControl.IsEnabled = false;
            waitProgressRing.IsActive = true;
            logoImage.Visibility = Visibility.Collapsed;

            if (dayTextBlock.Text != loader.GetString("MAIN_allGoals"))
                {
                // In day mode only this date is removed from the goal, and the list is rebound to
                // the updated goals for that day before saving.
                App.DataModel.deleteGoalDate(App.DataModel.GetGoalByID((int)((Button)sender).Tag),dayDate);
                this.DataContext = App.DataModel.GetGoalsByDate(dayDate);
                await App.DataModel.saveGoalDataAsync();
            }
            else
            //All Ziele
                await App.DataModel.RemoveGoal(short.Parse(((Button)sender).Tag.ToString()));
                
            // These lines run after either branch, because the unbraced else covers only the
            // RemoveGoal call.
            waitProgressRing.IsActive = false;
            logoImage.Visibility = Visibility.Visible;
            itemsControl.IsEnabled = true;

        }

        private void ComboBoxItem_GotFocus(object sender, RoutedEventArgs e)
        {
            // An item tagged 4 does not navigate; any other tag is passed to Add.
            if (int.Parse(((ComboBoxItem)sender).Tag.ToString()) != 4)
                this.Frame.Navigate(typeof(Add),((ComboBoxItem)sender).Tag);
        }


        private void ItemButton_Click(object sender, RoutedEventArgs e)
        {
            if (dayTextBlock.Text != loader.GetString("MAIN_allGoals"))
            {
                // A day view needs both the date and the goal ID, so they are packed into one
                // parameter object.
                parameterHelper help = new parameterHelper();
                help.day = dayDate;
                help.ID = (int)((Button)sender).Tag;

                this.Frame.Navigate(typeof(dayItemView),help);
            }
            else
                this.Frame.Navigate(typeof(fullItemView), ((Button)sender).Tag);
        }

        private void backButton_Click(object sender, RoutedEventArgs e)
        {
            // This uses the window's root frame rather than this.Frame, and it does nothing when
            // there is no page to go back to.
            var rootFrame = Window.Current.Content as Frame;
            if (rootFrame != null && rootFrame.CanGoBack)
            {
                rootFrame.GoBack();
            }
        }

        private void mainGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The window width is recorded here so the next OnNavigatedTo can size the combo box.
            App.width = Window.Current.Bounds.Width;
        }
    }
}
