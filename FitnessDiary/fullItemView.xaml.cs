using System;
using System.Runtime.Serialization.Json;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Popups;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Navigation;

// The Blank Page item template is documented at http://go.microsoft.com/fwlink/?LinkId=402352&clcid=0x409

namespace FitnessDiary
{
    /// <summary>
    /// An empty page that can be used on its own or navigated to within a Frame.
    /// </summary>    
    public sealed partial class fullItemView : Page
    {
        //Private fields
        private fullItemGrid fullGrid;
        /// <summary>
        /// Kept from the navigation parameter so the edit button can look up the same goal later.
        /// </summary>
        private int itemID;

        /// <summary>
        /// Default constructor
        /// </summary>
        public fullItemView()
        {
            // Setup that needs the goal ID is done in OnNavigatedTo, since the ID only arrives
            // with the navigation parameter.
            this.InitializeComponent();
        }

        /// <summary>
        /// On page loaded initialize the item full view
        /// </summary>
        /// <param name="e">Parameters from main page</param>       
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            //Add size changed event
            mainGrid.SizeChanged += mainGrid_SizeChanged;

            //Load app background
            App.currentSettings.setBackground(mainGrid);

            //Set full item view grid visible
            fullItemRadio.IsChecked = true;

            //Get current item's ID
            itemID = (int)e.Parameter;

            //Setup view
            this.fullGrid = new fullItemGrid(App.DataModel.GetGoalByID(itemID));

            //Load item name
            this.titleTextBlock.Text = App.DataModel.GetGoalByID(itemID).Name;

            //Setup data context
            this.DataContext = this.fullGrid;
        }

        /// <summary>
        /// Show or hide checkboxes
        /// </summary>      
        private void selectMultipleDatesButton_Click(object sender, RoutedEventArgs e)
        {
            //Show the checkboxes
            this.fullGrid.showCheckBoxes(this.deleteButton, this.checkCheckBoxesButton,
                                         this.uncheckCheckBoxesButton);

            //Uncheck all the checkboxes
            this.fullGrid.uncheckAllCheckBoxes();
        }

        /// <summary>
        /// Delete all checked dates
        /// </summary>       
        private async void deleteButton_Click(object sender, RoutedEventArgs e)
        {
            //Try to delete dates
            await this.fullGrid.deleteCheckedDates();
        }

        /// <summary>
        /// Check all checkboxes
        /// </summary>      
        private void checkCheckBoxesButton_Click(object sender, RoutedEventArgs e)
        {
            // Only meaningful after showCheckBoxes has made the checkboxes visible through the
            // Select button.
            this.fullGrid.checkAllCheckBoxes();
        }

        /// <summary>
        /// Uncheck all checkboxes
        /// </summary>       
        private void uncheckCheckBoxesButton_Click(object sender, RoutedEventArgs e)
        {
            // Also called right after showing the checkboxes so every selection starts empty.
            this.fullGrid.uncheckAllCheckBoxes();
        }
        
        /// <summary>
        /// When the datacontext is changed
        /// </summary>
        private void ContentControl_DataContextChanged(FrameworkElement sender, DataContextChangedEventArgs args)
        {           
        }

        /// <summary>
        /// Parse the dates from the xaml and add the dates to the goal, save the goal back
        /// to the data model if successfully parsed a single datetime, show result message
        /// if something went wrong
        /// </summary>      
        private async void addDatesButton_Click(object sender, RoutedEventArgs e)
        {
            // addDates returns false when the goal would exceed its date limit; in that case the
            // view stays on the add-dates grid so the user can change the selection.
            if (!this.fullGrid.addDates())
            {
                MessageDialog msgbox =
                     new MessageDialog("Your date can't have more than 731 (2 years) dates!");
                await msgbox.ShowAsync();
                return;
            }
            await App.DataModel.saveGoalDataAsync();
                
            // Checking the radio raises its Checked event, which runs fullItemRadio_Click and
            // switches back to the dates view; nothing else here changes the visibility.
            this.fullItemRadio.IsChecked = true;
        }

        /// <summary>
        /// Set full item view visible
        /// </summary>       
        private void fullItemRadio_Click(object sender, RoutedEventArgs e)
        {
            // The two views share grid row 2 and both control panels sit in the same bottom row,
            // so exactly one pair must be visible at a time or they overlap.
            this.fullItemGrid.Visibility = Visibility.Visible;
            this.fullItemGridControls.Visibility = Visibility.Visible;
            this.addDatesGrid.Visibility = Visibility.Collapsed;
            this.addDatesGridControls.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Set Add Dates grid visible
        /// </summary>       
        private void addDatesRadio_Click(object sender, RoutedEventArgs e)
        {
            // Mirror of fullItemRadio_Click; the collapsed pair must always be the opposite view's
            // grid and controls.
            this.addDatesGrid.Visibility = Visibility.Visible;
            this.addDatesGridControls.Visibility = Visibility.Visible;
            this.fullItemGrid.Visibility = Visibility.Collapsed;
            this.fullItemGridControls.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Event that triggers every time the view size changes and resets variables
        /// </summary>
        private void mainGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            //Record width
            App.width = Window.Current.Bounds.Width;

            //Scale up UI as needed
            this.fullGrid.scaleUI();
        }

        /// <summary>
        /// Go back to previous page and free the navigation stack
        /// </summary>
        private void backButton_Click(object sender, RoutedEventArgs e)
        {
            // GoBack is only called when there is a page to return to, so a direct launch into
            // this page leaves the button doing nothing.
            Frame rootFrame = Window.Current.Content as Frame;
            if (rootFrame != null && rootFrame.CanGoBack)
            {
                rootFrame.GoBack();
            }
        }

        /// <summary>
        /// Navigate to edit view
        /// </summary>
        private void editButton_Click(object sender, RoutedEventArgs e)
        {
            // The goal is fetched again at click time rather than cached, so the edit page
            // receives whatever the data model holds for this ID now.
            this.Frame.Navigate(typeof(Edit), App.DataModel.GetGoalByID(itemID));
        }      
    }
}
