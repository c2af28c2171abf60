/*
 * Builds and keeps a XAML Grid of date rows for choosing the days of a goal, then turns the picked
 * dates into goal entries in the app's data model. Each row holds a DatePicker in column 0 and a
 * remove button in column 1, and one add button sits in column 1 of the row below the last picker,
 * so with n rows the children run picker, remove, picker, remove, …, add and number 2n+1. The add
 * and remove handlers keep that child order, the row indices, the remove-button tags and the
 * RowDefinitions in step, then raise PropertyChanged for selectionGrid. lastDate gives each new
 * picker its date and moves forward a day per picker, so added rows default to consecutive days.
 * The two compile methods read the pickers' distinct dates back out, either into a new goal or
 * appended to an existing one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Navigation;
using Windows.UI.Popups;
using Windows.UI;
using Windows.ApplicationModel.Resources;
using System.ComponentModel;

namespace FitnessDiary
{
    /// <summary>
    /// Raises PropertyChanged so a view bound to selectionGrid can refresh after rows are added,
    /// removed or reset.
    /// </summary>
    public class dynamicSelectionGrid : INotifyPropertyChanged
    {
        /// <summary>
        /// selectionGridInit reuses this Grid when it is already set, clearing and refilling it
        /// rather than replacing it, so a binding keeps pointing at the same object.
        /// </summary>
        public Grid selectionGrid { get; set; }

        private double size { get; set; }

        /// <summary>
        /// Supplies the localized texts for the add and remove buttons and the fallback
        /// description.
        /// </summary>
        private ResourceLoader loader { get; set; }

        /// <summary>
        /// Date the next new picker receives; each picker creation moves it forward a day, removing
        /// the last row moves it back one, and a reset sets it to now.
        /// </summary>
        private DateTime lastDate { get; set; }

        public dynamicSelectionGrid()
        {
            size = Math.Round(App.width - 50);
            lastDate = DateTime.Now;

            // GetForCurrentView ties the loader to the calling thread's view, so the instance has
            // to be constructed on a UI thread, as the XAML controls built below also require.
            loader = ResourceLoader.GetForCurrentView();

            // lastDate must already be set here, because the first picker takes its date from it.
            selectionGridInit();
        }

        private void selectionGridInit()
        {
            // On the first call the grid is created; when deleteButton_Click resets, the same Grid
            // is emptied of children, rows and columns, so the layout restarts from one picker row
            // plus the add-button row.
            if (selectionGrid == null)
                selectionGrid = new Grid();

            selectionGrid.Children.Clear();
            selectionGrid.RowDefinitions.Clear();
            selectionGrid.ColumnDefinitions.Clear();
            selectionGrid.Margin = new Thickness(20);

            // Row 0 holds the first picker and its remove button, row 1 the add button; both are
            // 55 high like every row added later.
            selectionGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(55) });
            selectionGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(55) });

            // The star sizes split the 450-wide grid 7 to 3, giving about 315 to the picker column
            // and 135 to the button column.
            selectionGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(7, GridUnitType.Star) });
            selectionGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(3, GridUnitType.Star) });

            selectionGrid.Width = 450;

            var picker = new DatePicker();
            // lastDate is read before it is advanced, so this picker shows the current lastDate
            // and the next added row gets the following day.
            DateTime date = lastDate;
            lastDate = lastDate.AddDays(1);

            // Rebuilding from year, month and day drops the time of day, so the picker starts at
            // midnight of that date.
            picker.Date = new DateTime(date.Year, date.Month, date.Day);
            // The picker offers only the years 2000 through 2100.
            picker.MinYear = new DateTime(2000, 1, 1);
            picker.MaxYear = new DateTime(2100, 12, 31);

            picker.Foreground = new SolidColorBrush(Colors.White);


            picker.VerticalAlignment = VerticalAlignment.Center;
            picker.HorizontalAlignment = HorizontalAlignment.Center;
            picker.Height = 50;

            Grid.SetColumn(picker, 0);
            Grid.SetRow(picker, 0);
            selectionGrid.Children.Add(picker);

            var removeDateButton = new Button();
            TextBlock removeDateButtonText = new TextBlock(); removeDateButtonText.Text = loader.GetString("removeDate");
            removeDateButton.Content = removeDateButtonText;
            removeDateButton.Height = 55;
            removeDateButton.Margin = new Thickness(10, 0, 10, 0);
            removeDateButtonText.TextAlignment = TextAlignment.Justify;
            removeDateButton.VerticalAlignment = VerticalAlignment.Center;
            removeDateButton.HorizontalAlignment = HorizontalAlignment.Center;
            removeDateButton.Click += new RoutedEventHandler(deleteButton_Click);
            // deleteButton_Click parses this tag to find its row, with the picker at child index
            // tag*2-2 and this button at tag*2-1; tag 1 gives indices 0 and 1.
            removeDateButton.Tag = "1";
            Grid.SetColumn(removeDateButton, 1);
            Grid.SetRow(removeDateButton, 0);
            selectionGrid.Children.Add(removeDateButton);

            var addDateButton = new Button();
            var addDateButtonText = new TextBlock(); addDateButtonText.Text = loader.GetString("addDate");
            addDateButton.Content = addDateButtonText;
            addDateButton.Height = 55;
            addDateButton.Margin = new Thickness(10, 0, 10, 0);
            addDateButtonText.TextAlignment = TextAlignment.Center;
            addDateButton.VerticalAlignment = VerticalAlignment.Center;
            addDateButton.HorizontalAlignment = HorizontalAlignment.Center;
            // The add button is added last here and in every later rebuild, and addButton_Click
            // depends on it being the last child.
            addDateButton.Click += new RoutedEventHandler(addButton_Click);
            Grid.SetColumn(addDateButton, 1);
            Grid.SetRow(addDateButton, 1);
            selectionGrid.Children.Add(addDateButton);
        }

        private void addButton_Click(object sender, RoutedEventArgs e)
        {
            // With n picker rows there are 2n+1 children, so Count-1 is the add button and Count/2
            // is n, the first free row; starting from 3 children the new picker goes to row 1.
            int indexAdd = selectionGrid.Children.Count - 1;
            int newRow = selectionGrid.Children.Count / 2;
            // The old add button is dropped and a new one is appended below the new row, so it
            // stays the last child.
            selectionGrid.Children.RemoveAt(indexAdd);

            var row = new RowDefinition();
            row.Height = new GridLength(55);
            // The row count grows by one so that row newRow+1 exists for the add button.
            selectionGrid.RowDefinitions.Add(row);
            
            var picker = new DatePicker();
            DateTime date = lastDate;
            lastDate = lastDate.AddDays(1);

            picker.Date = new DateTime(date.Year, date.Month, date.Day);
            picker.Foreground = new SolidColorBrush(Colors.White);
            picker.MinYear = new DateTime(2000, 1, 1);
            picker.MaxYear = new DateTime(2100, 12, 31);


            picker.VerticalAlignment = VerticalAlignment.Center;
            picker.HorizontalAlignment = HorizontalAlignment.Center;
            picker.Height = 50;

            Grid.SetColumn(picker, 0);
            Grid.SetRow(picker, newRow);
            selectionGrid.Children.Add(picker);

            var removeButton = new Button();
            var removeTextBlock = new TextBlock();
            removeTextBlock.Text = loader.GetString("removeDate");
            removeTextBlock.TextAlignment = TextAlignment.Center;
            removeButton.Content = removeTextBlock;
            removeButton.Height = 55;
            removeButton.Margin = new Thickness(10, 0, 10, 0);
            removeButton.VerticalAlignment = VerticalAlignment.Center;
            removeButton.HorizontalAlignment = HorizontalAlignment.Center;
            // Tag is the 1-based row number, so the button at row newRow gets newRow + 1.
            removeButton.Tag = (newRow + 1).ToString();
            removeButton.Click += new RoutedEventHandler(deleteButton_Click);
            Grid.SetColumn(removeButton, 1);
            Grid.SetRow(removeButton, newRow);
            selectionGrid.Children.Add(removeButton);

            var addButton = new Button();
            var addBlock = new TextBlock();
            addBlock.Text = loader.GetString("addDate");
            addBlock.TextAlignment = TextAlignment.Center;
            addButton.Content = addBlock;
            addButton.Height = 55;
            addButton.Margin = new Thickness(10, 0, 10, 0);
            addButton.VerticalAlignment = VerticalAlignment.Center;
            addButton.HorizontalAlignment = HorizontalAlignment.Center;
            addButton.Click += new RoutedEventHandler(addButton_Click);
            Grid.SetColumn(addButton, 1);
            Grid.SetRow(addButton, newRow + 1);
            selectionGrid.Children.Add(addButton);

            // Raised only after all children and rows are in place, so a bound view sees the
            // finished layout.
            NotifyPropertyChanged("selectionGrid");
        }

        private void deleteButton_Click(object sender, RoutedEventArgs e)
        {
            // Fewer than 4 children means only one picker row is left, so removing it rebuilds the
            // grid with a single row dated now instead of leaving no picker at all.
            if (selectionGrid.Children.Count < 4)
            {
                lastDate = DateTime.Now;
                selectionGridInit();
                NotifyPropertyChanged("selectionGrid");
                return;
            }

            // The tag holds the 1-based row as a string, set when the button was created or
            // renumbered.
            int index = short.Parse(((Button)sender).Tag.ToString());
           
            // True when the clicked row is the last picker row: with n rows there are 2n+1
            // children, so tag n gives n*2+1; for example 5 children and tag 2.
            if(index * 2 + 1 == selectionGrid.Children.Count)
            {
                // Add button, remove button and picker are removed from the highest index down so
                // each index still names the intended child; with tag 2 these are 4, 3 and 2.
                selectionGrid.Children.RemoveAt(index * 2);
                selectionGrid.Children.RemoveAt(index * 2 - 1);
                selectionGrid.Children.RemoveAt(index * 2 - 2);

                // One definition goes, so with tag 2 the grid shrinks from 3 rows to 2.
                selectionGrid.RowDefinitions.RemoveAt(index);

                Button addDateButton = new Button();
                TextBlock addDateButtonText = new TextBlock();
                addDateButtonText.Text = loader.GetString("addDate");
                addDateButtonText.TextAlignment = TextAlignment.Justify;
                addDateButton.Content = addDateButtonText;
                addDateButton.Height = 55;
                addDateButton.Margin = new Thickness(10, 0, 10, 0);
                addDateButton.VerticalAlignment = VerticalAlignment.Center;
                addDateButton.HorizontalAlignment = HorizontalAlignment.Center;
                addDateButton.Click += new RoutedEventHandler(addButton_Click);
                Grid.SetColumn(addDateButton, 1);
                // The new add button takes the 0-based row the removed picker sat in, which is now
                // the last row.
                Grid.SetRow(addDateButton, index - 1);
                selectionGrid.Children.Add(addDateButton);

                // Moving lastDate back a day undoes the advance made when that last row was added.
                lastDate = lastDate.AddDays(-1);
            }
            else
            {
                // For a middle row only its remove button and picker go, the higher index first;
                // every later child shifts down by two indices, and lastDate stays as it was.
                selectionGrid.Children.RemoveAt(index * 2 - 1);
                selectionGrid.Children.RemoveAt(index * 2 - 2);

                // row starts at the removed row's 0-based index, which the next picker pair now
                // takes over.
                int row = index - 1;
                int iter = 1;

                // The rows after the removed one move up one row. From index*2-2 onward every
                // child gets its new row, and each odd-indexed remove button gets a tag of its new
                // row plus one. row goes up once per picker/remove pair, so the trailing add
                // button ends in that row.
                foreach (var child in selectionGrid.Children)
                {
                    int indexOfChild = selectionGrid.Children.IndexOf(child);
                    // This admits indices from index*2-2 up. Example with 7 children and tag 1:
                    // after removing indices 1 and 0, children 0 and 1 go to row 0 with tag "1", 2
                    // and 3 to row 1 with tag "2", the add button at 4 to row 2, and row ends at
                    // 2, the definition removed below.
                    if (indexOfChild > index * 2 - 3)
                    {
                        
                        if (indexOfChild % 2 != 0)
                            ((Button)child).Tag = (row + 1).ToString();

                        Grid.SetRow((FrameworkElement)child, row);
                        iter++;

                        if (iter % 2 != 0)
                            row++;
                    }
                }

                // Every row is 55 high, so dropping that row just shortens the grid by one row.
                selectionGrid.RowDefinitions.RemoveAt(row);
            }



            // Both multi-row branches end here; the reset path raised the same notification before
            // returning.
            NotifyPropertyChanged("selectionGrid");
        }

        /// <summary>
        /// Creates a new goal from the distinct picker dates in row order, each entry starting
        /// unmarked, at 0 or at TimeSpan.Zero depending on type. It returns false and adds nothing
        /// once more than 731 distinct dates are found; otherwise AddGoal is called once and true
        /// is returned. A type matching none of the three cases adds nothing and still returns
        /// true.
        /// </summary>
        public bool compileSingleDays(DataModel.typeOfGoal type, string name, string description)
        {
            // Dates already taken, compared as DateTimeOffset values, so two rows on the same day
            // yield a single entry.
            List<DateTimeOffset> check = new List<DateTimeOffset>();
            // An empty description becomes the localized noDescription text; a null one is passed
            // on unchanged.
            if (description == "")
                description = loader.GetString("noDescription");

            switch (type)
            {
                case DataModel.typeOfGoal.boolGoal:

                    DataModel.boolGoal b;
                    List<DataModel.boolGoal> boolList = new List<DataModel.boolGoal>();

                    foreach (var child in selectionGrid.Children)
                    {
                        // Only DatePicker children are read; the buttons in column 1 are skipped.
                        if (child.GetType() == typeof(DatePicker))
                        {
                            if (!check.Contains(((DatePicker)child).Date))
                            {
                                var date = ((DatePicker)child).Date;
                                check.Add(date);
                                // date.DateTime is the picker's date and clock time without its
                                // offset.
                                b = new DataModel.boolGoal(date.DateTime, false);
                                boolList.Add(b);

                                // The limit is checked after each new date, so the 732nd distinct
                                // date ends the method before AddGoal runs and no goal is created.
                                if (check.Count > 731)
                                    return false;
                            }
                        }
                    }

                    App.DataModel.AddGoal(name, description, type, boolList);

                    break;

                // Same scan as above, with numeric entries starting at 0.
                case DataModel.typeOfGoal.numberGoal:

                    DataModel.numberGoal n;
                    List<DataModel.numberGoal> numList = new List<DataModel.numberGoal>();

                    foreach (var child in selectionGrid.Children)
                    {
                        if (child.GetType() == typeof(DatePicker))
                        {
                            if (!check.Contains(((DatePicker)child).Date))
                            {
                                var date = ((DatePicker)child).Date;
                                check.Add(date);
                                n = new DataModel.numberGoal(date.DateTime, 0);
                                numList.Add(n);

                                if (check.Count > 731)
                                    return false;
                            }
                        }
                    }

                    App.DataModel.AddGoal(name, description, type, numList);

                    break;

                // Same scan again, with time entries starting at TimeSpan.Zero.
                case DataModel.typeOfGoal.timeGoal:

                    DataModel.timeGoal t;
                    List<DataModel.timeGoal> timeList = new List<DataModel.timeGoal>();

                    foreach (var child in selectionGrid.Children)
                    {
                        if (child.GetType() == typeof(DatePicker))
                        {
                            if (!check.Contains(((DatePicker)child).Date))
                            {
                                var date = ((DatePicker)child).Date;
                                check.Add(date);
                                t = new DataModel.timeGoal(date.DateTime, TimeSpan.Zero);
                                timeList.Add(t);

                                if (check.Count > 731)
                                    return false;
                            }
                        }
                    }

                    App.DataModel.AddGoal(name, description, type, timeList);

                    break;
            }

            return true;
        }

        /// <summary>
        /// Adds to an existing goal only the picked dates it lacks. check is seeded with the goal's
        /// current days, so those days and repeated pickers are both skipped, and the 731 limit
        /// counts existing plus new days. New entries are gathered in a separate list and appended
        /// only after the scan, so a false return leaves the goal unchanged.
        /// </summary>
        public bool compileDaysForExistingGoal(DataModel.Goal goal)
        {
            List<DateTimeOffset> check = new List<DateTimeOffset>();

            DataModel.boolGoal b;
            List<DataModel.boolGoal> boolList;

            DataModel.numberGoal n;
            List<DataModel.numberGoal> numList;

            DataModel.timeGoal t;
            List<DataModel.timeGoal> timeList;

            switch (goal.Type)
            {
                case DataModel.typeOfGoal.boolGoal:

                    foreach(var singleGoal in goal.boolGoalList)
                    {
                        check.Add(singleGoal.dayDate);
                    }

                    boolList = new List<DataModel.boolGoal>();
                    foreach (var child in selectionGrid.Children)
                    {
                        if (child.GetType() == typeof(DatePicker))
                        {
                            if (!check.Contains(((DatePicker)child).Date))
                            {
                                var date = ((DatePicker)child).Date;
                                check.Add(date);
                                b = new DataModel.boolGoal(date.DateTime, false);
                                boolList.Add(b);

                                if (check.Count > 731)
                                    return false;
                            }
                        }
                    }

                    // New entries go after the goal's existing ones, in grid row order.
                    foreach (var singleGoal in boolList)
                    {
                        goal.boolGoalList.Add(singleGoal);
                    }

                    break;

                case DataModel.typeOfGoal.numberGoal:

                    // Same seeding for number goals, so existing days block duplicates and count
                    // towards the limit.
                    foreach (var singleGoal in goal.numberGoalList)
                    {
                        check.Add(singleGoal.dayDate);
                    }

                    numList = new List<DataModel.numberGoal>();
                    foreach (var child in selectionGrid.Children)
                    {
                        if (child.GetType() == typeof(DatePicker))
                        {
                            if (!check.Contains(((DatePicker)child).Date))
                            {
                                var date = ((DatePicker)child).Date;
                                check.Add(date);
                                n = new DataModel.numberGoal(date.DateTime, 0);
                                numList.Add(n);

                                if (check.Count > 731)
                                    return false;
                            }
                        }
                    }

                    foreach (var singleGoal in numList)
                    {
                        goal.numberGoalList.Add(singleGoal);
                    }

                    break;

                case DataModel.typeOfGoal.timeGoal:

                    // Same seeding for time goals before the scan.
                    foreach (var singleGoal in goal.timeGoalList)
                    {
                        check.Add(singleGoal.dayDate);
                    }

                    timeList = new List<DataModel.timeGoal>();
                    foreach (var child in selectionGrid.Children)
                    {
                        if (child.GetType() == typeof(DatePicker))
                        {
                            if (!check.Contains(((DatePicker)child).Date))
                            {
                                var date = ((DatePicker)child).Date;
                                check.Add(date);
                                t = new DataModel.timeGoal(date.DateTime, TimeSpan.Zero);
                                timeList.Add(t);

                                if (check.Count > 731)
                                    return false;
                            }
                        }
                    }

                    foreach (var singleGoal in timeList)
                    {
                        goal.timeGoalList.Add(singleGoal);
                    }

                    break;
            }

            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged only when a handler is attached; every grid change above passes
        /// "selectionGrid".
        /// </summary>
        private void NotifyPropertyChanged(String propertyName)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
