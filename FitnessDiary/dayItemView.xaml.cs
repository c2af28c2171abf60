/*
 * Shows one day's entry for a single goal of one of three kinds (yes/no, number or time), lets the
 * user edit and save it, and charts the goal's entries over a chosen date range. OnNavigatedTo
 * reads the goal ID and the day from the navigation parameter, loads the goal into tempGoal and
 * sizes the controls. It then calls the two-argument graph method for the goal's kind, which
 * builds a new binding object, sets DataContext and the range pickers, draws the chart and shows
 * that kind's grid. Later refreshes after a date change or a save go through the three-argument
 * overloads, which reuse the binding object by casting DataContext back to the kind's type, so
 * DataContext must already hold that type. For time goals a Stopwatch measures elapsed time and a
 * DispatcherTimer copies it into the hour, minute, second and millisecond boxes, which the save
 * then reads.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Windows.ApplicationModel.Resources;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Navigation;
using Charting = WinRTXamlToolkit.Controls.DataVisualization.Charting;

namespace FitnessDiary
{
    public sealed partial class dayItemView : Page
    {
        /// <summary>
        /// The day being edited, taken from the navigation parameter; every lookup of the day's
        /// entry and the default end of the chart range use it.
        /// </summary>
        private DateTime dayDate;
        /// <summary>
        /// The goal shown on the page, loaded in OnNavigatedTo; the handlers that branch on its
        /// Type depend on it being set first.
        /// </summary>
        private DataModel.Goal tempGoal;
        /// <summary>
        /// Refreshes the time boxes from sw while it runs; its interval and Tick handler are set in
        /// OnNavigatedTo.
        /// </summary>
        private DispatcherTimer dt = new DispatcherTimer();
        /// <summary>
        /// Measures elapsed time for a time goal; the start, stop and reset buttons drive it, and
        /// dt_Tick reads it.
        /// </summary>
        private Stopwatch sw = new Stopwatch();

        /// <summary>
        /// Supplies the localized yes and no labels used by the toggle, the text blocks and the pie
        /// chart slices.
        /// </summary>
        ResourceLoader loader = ResourceLoader.GetForCurrentView();

        public dayItemView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The cast expects e.Parameter to be a HelperClasses.parameterHelper carrying the goal ID
        /// and the day, and it throws if the parameter has another type.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // On each resize, mainGrid_SizeChanged re-reads the window width and sizes the
            // controls again.
            this.mainGrid.SizeChanged += mainGrid_SizeChanged;

            App.currentSettings.setBackground(this.mainGrid);
            dt.Tick += dt_Tick;
            // A 1 ms interval makes the timer tick as often as the dispatcher allows. dt_Tick only
            // writes the fields while the stopwatch runs; Stop and leaving the page stop the timer.
            dt.Interval = new TimeSpan(0, 0, 0, 0, 1);

            // tempGoal must be set before scaleUI runs, because scaleUI picks which controls to
            // size from tempGoal.Type.
            tempGoal = App.DataModel.GetGoalByID(((HelperClasses.parameterHelper)e.Parameter).ID);
            scaleUI();

            // dayDate is set before the switch because the graph methods and getPropertyByDate*
            // calls below all look up the entry for this day.
            dayDate = ((HelperClasses.parameterHelper)e.Parameter).day;

            // Each branch charts from the date of the first entry in the kind's list up to
            // dayDate, so that list must hold at least one entry or the index 0 read throws.
            switch (tempGoal.Type)
            {
                case DataModel.typeOfGoal.boolGoal:
                    boolToggleSwitch.OnContent = loader.GetString("DAYITEM_boolYes");
                    boolToggleSwitch.OffContent = loader.GetString("DAYITEM_boolNo");
                    boolYesTextBlock.Text = loader.GetString("DAYITEM_boolYes");
                    boolNoTextBlock.Text = loader.GetString("DAYITEM_boolNo");
                    boolGraphDataHandling(tempGoal.boolGoalList[0].dayDate, dayDate);
                    break;

                case DataModel.typeOfGoal.numberGoal:
                    numberGraphDataHandling(tempGoal.numberGoalList[0].dayDate, dayDate);
                    break;

                case DataModel.typeOfGoal.timeGoal:
                    // The boxes get the span's components; for example, a saved 1:30:05.250 fills
                    // 1, 30, 5 and 250.
                    TimeSpan savedTime = tempGoal.getPropertyByDateTime(dayDate).time;
                    hoursTextBox.Text = savedTime.Hours.ToString();
                    minutesTextBox.Text = savedTime.Minutes.ToString();
                    secondsTextBox.Text = savedTime.Seconds.ToString();
                    milisecondsTextBox.Text = savedTime.Milliseconds.ToString();
                    timeGraphDataHandling(tempGoal.timeGoalList[0].dayDate, dayDate);
                    break;
            }

            // Day and month are padded to two digits and the dots are literal characters, so the
            // day prints as dd.MM.yyyy whatever the culture's date separator is.
            dateTextBlock.Text = dayDate.ToString("dd.MM.yyyy");
            titleTextBlock.Text = tempGoal.Name;
            descriptionTextBox.Text = tempGoal.Description;
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            // the timer stops with the page, so it does not keep firing and keep the page alive
            dt.Stop();
            // Removing the handler pairs with the += in OnNavigatedTo, so returning to the page
            // does not attach dt_Tick a second time and run it twice per tick.
            dt.Tick -= dt_Tick;
        }

        /// <summary>
        /// Sizes only the controls of the current goal's kind from App.width; for a width of 1000
        /// the pie container becomes 700 by 300, the number box 450 wide and each time box 225
        /// wide.
        /// </summary>
        private void scaleUI()
        {
            switch (tempGoal.Type)
            {
                case DataModel.typeOfGoal.boolGoal:
                    this.boolChartContainer.Width = Math.Round(App.width / 1.25 - 100);
                    this.boolChartContainer.Height = Math.Round(App.width / 2.5 - 100);
                    break;

                case DataModel.typeOfGoal.numberGoal:
                    this.numberTextBox.Width = (App.width - 100) / 2;
                    break;

                case DataModel.typeOfGoal.timeGoal:
                    this.hoursTextBox.Width = (App.width - 100) / 4;
                    this.minutesTextBox.Width = (App.width - 100) / 4;
                    this.secondsTextBox.Width = (App.width - 100) / 4;
                    this.milisecondsTextBox.Width = (App.width - 100) / 4;
                    break;
            }
        }

        #region GRAPH DATA FOR GRAPHICS

        /// <summary>
        /// Keeps the entries whose date lies within from and to (both ends included), then counts
        /// completed days into the first helper and other days into the second. For example, five
        /// entries in range with three completed give yes 3 and no 2, and an empty range gives two
        /// slices of 0. The counts are also copied to dataContext with change notifications so
        /// bound UI updates.
        /// </summary>
        public System.Collections.Generic.List<boolHelper> getDataForPieChart(System.Collections.Generic.List<DataModel.boolGoal> fullBoolGoalList, DateTime from, DateTime to, boolDataContext dataContext)
        {
            System.Collections.Generic.List<DataModel.boolGoal> pieChartBoolGoalList = new System.Collections.Generic.List<DataModel.boolGoal>();

            foreach (DataModel.boolGoal x in fullBoolGoalList)
            {
                if (x.dayDate >= from && x.dayDate <= to)
                {
                    pieChartBoolGoalList.Add(x);
                }
            }

            System.Collections.Generic.List<boolHelper> pieChartList = new System.Collections.Generic.List<boolHelper>();

            boolHelper yes = new boolHelper();
            yes.name = loader.GetString("DAYITEM_boolYes");
            yes.state = 0;
            pieChartList.Add(yes);

            boolHelper no = new boolHelper();
            no.name = loader.GetString("DAYITEM_boolNo");
            no.state = 0;
            pieChartList.Add(no);

            foreach (var item in pieChartBoolGoalList)
            {
                // Index 0 is the yes helper and index 1 the no helper, in the order they were
                // added above.
                if (item.completedToday) { pieChartList[0].state += 1; }
                else { pieChartList[1].state += 1; }
            }

            dataContext.yesCount = pieChartList[0].state;
            dataContext.NotifyPropertyChanged("yesCount");
            dataContext.noCount = pieChartList[1].state;
            dataContext.NotifyPropertyChanged("noCount");

            return pieChartList;
        }

        /// <summary>
        /// Keeps entries within from and to (inclusive) whose number is not 0, so a zero counts as
        /// no entry and is not plotted. Each kept entry becomes a point with its date as name and
        /// its number as state, in list order. For example, 3, 0, 7 and 5 in range give points 3, 7
        /// and 5, with max 7 and min 3.
        /// </summary>
        public System.Collections.Generic.List<timeAndNumberHelper> getDataForNumberChart(System.Collections.Generic.List<DataModel.numberGoal> fullNumberGoalList, DateTime from, DateTime to, numberDataContext dataContext)
        {
            System.Collections.Generic.List<DataModel.numberGoal> numberChartList = new System.Collections.Generic.List<DataModel.numberGoal>();

            foreach (DataModel.numberGoal x in fullNumberGoalList)
            {
                if (x.dayDate >= from && x.dayDate <= to && x.number != 0)
                {
                    numberChartList.Add(x);
                }
            }

            // With no points the method returns early and leaves the max and min already on
            // dataContext unchanged.
            if (numberChartList.Count == 0)
            {
                return new System.Collections.Generic.List<timeAndNumberHelper>();
            }

            System.Collections.Generic.List<timeAndNumberHelper> chartSeries = new System.Collections.Generic.List<timeAndNumberHelper>();

            // Max and min start from the first kept point so they hold real values even when every
            // number is negative.
            double maxNumber = numberChartList[0].number;
            double minNumber = numberChartList[0].number;

            foreach (DataModel.numberGoal x in numberChartList)
            {
                timeAndNumberHelper chartItem = new timeAndNumberHelper();
                chartItem.name = x.dayDate;
                chartItem.state = x.number;
                if (chartItem.state > maxNumber) maxNumber = chartItem.state;
                if (chartItem.state < minNumber) minNumber = chartItem.state;
                chartSeries.Add(chartItem);
            }

            dataContext.maxNumber = maxNumber;
            dataContext.NotifyPropertyChanged("maxNumber");

            dataContext.minNumber = minNumber;
            dataContext.NotifyPropertyChanged("minNumber");

            return chartSeries;
        }

        /// <summary>
        /// Keeps entries within from and to (inclusive) with a positive time and plots each as
        /// minutes rounded to four decimals, so 90 s plots as 1.5 and 100 s as 1.6667. Max and min
        /// are tracked in milliseconds and stored on dataContext as TimeSpans.
        /// </summary>
        public System.Collections.Generic.List<timeAndNumberHelper> getDataForTimeChart(System.Collections.Generic.List<DataModel.timeGoal> fullTimeGoalList, DateTime from, DateTime to, timeDataContext dataContext)
        {
            System.Collections.Generic.List<DataModel.timeGoal> timeChartList = new System.Collections.Generic.List<DataModel.timeGoal>();

            foreach (DataModel.timeGoal x in fullTimeGoalList)
            {
                if (x.dayDate >= from && x.dayDate <= to && x.time > TimeSpan.Zero)
                {
                    timeChartList.Add(x);
                }
            }

            // With no points the method returns early and leaves the maxTime and minTime already
            // on dataContext unchanged.
            if (timeChartList.Count == 0)
            {
                return new System.Collections.Generic.List<timeAndNumberHelper>();
            }

            System.Collections.Generic.List<timeAndNumberHelper> chartSeries = new System.Collections.Generic.List<timeAndNumberHelper>();

            double maxTime = timeChartList[0].time.TotalMilliseconds;
            double minTime = timeChartList[0].time.TotalMilliseconds;

            foreach (DataModel.timeGoal x in timeChartList)
            {
                timeAndNumberHelper chartItem = new timeAndNumberHelper();
                chartItem.name = x.dayDate;
                chartItem.state = Math.Round(x.time.TotalSeconds / 60, 4);
                if (x.time.TotalMilliseconds > maxTime) maxTime = x.time.TotalMilliseconds;
                if (x.time.TotalMilliseconds < minTime) minTime = x.time.TotalMilliseconds;
                chartSeries.Add(chartItem);
            }

            dataContext.maxTime = TimeSpan.FromMilliseconds(maxTime);
            dataContext.NotifyPropertyChanged("maxTime");

            dataContext.minTime = TimeSpan.FromMilliseconds(minTime);
            dataContext.NotifyPropertyChanged("minTime");

            return chartSeries;
        }

        #endregion GRAPH DATA FOR GRAPHICS



        #region EVENTS

        /// <summary>
        /// Copies the controls into the entry for dayDate, redraws the chart for the range now in
        /// the pickers with the existing binding object, then awaits saving the whole data model.
        /// </summary>
        private async void saveButton_Click(object sender, RoutedEventArgs e)
        {
            switch (tempGoal.Type)
            {
                case DataModel.typeOfGoal.boolGoal:
                    tempGoal.getPropertyByDateBool(dayDate).completedToday = boolToggleSwitch.IsOn;
                    tempGoal.getPropertyByDateBool(dayDate).note = boolNoteTextBox.Text;
                    boolGraphDataHandling(boolFromDatePicker.Date.DateTime, boolToDatePicker.Date.DateTime, (boolDataContext)this.DataContext);
                    await App.DataModel.saveGoalDataAsync();
                    break;

                case DataModel.typeOfGoal.numberGoal:
                    // An empty box is saved as 0, and getDataForNumberChart leaves zero entries
                    // out of the chart.
                    if (numberTextBox.Text == "") numberTextBox.Text = 0.ToString();
                    // double.Parse reads the text in the current culture and throws if the text is
                    // not a number.
                    tempGoal.getPropertyByDateNumber(dayDate).number = double.Parse(numberTextBox.Text);
                    tempGoal.getPropertyByDateNumber(dayDate).note = numberNoteTextBox.Text;
                    numberGraphDataHandling(numberFromDatePicker.Date.DateTime, numberToDatePicker.Date.DateTime, (numberDataContext)this.DataContext);
                    await App.DataModel.saveGoalDataAsync();
                    break;

                case DataModel.typeOfGoal.timeGoal:
                    // The boxes take decimals, as textBox_TextChanged allows. Values beyond a field's
                    // normal range carry over; for example, 90 minutes and 1.5 hours both become
                    // 1 h 30 min.
                    tempGoal.getPropertyByDateTime(dayDate).time = TimeSpan.FromHours(double.Parse(hoursTextBox.Text)) + TimeSpan.FromMinutes(double.Parse(minutesTextBox.Text)) + TimeSpan.FromSeconds(double.Parse(secondsTextBox.Text)) + TimeSpan.FromMilliseconds(double.Parse(milisecondsTextBox.Text));
                    // The note is written to the same day's entry as the time above.
                    tempGoal.getPropertyByDateTime(dayDate).note = timeNoteTextBox.Text;
                    timeGraphDataHandling(timeFromDatePicker.Date.DateTime, timeToDatePicker.Date.DateTime, (timeDataContext)this.DataContext);
                    await App.DataModel.saveGoalDataAsync();
                    break;
            }
        }

        /// <summary>
        /// Sets up the yes/no view the first time: a fresh binding object filled from the goal and
        /// the day's entry, the pickers, the pie chart for from to to, and the visible grid.
        /// </summary>
        private void boolGraphDataHandling(DateTime from, DateTime to)
        {
            boolDataContext dataContext = new boolDataContext();
            dataContext.name = tempGoal.Name;
            dataContext.description = tempGoal.Description;
            dataContext.completedToday = tempGoal.getPropertyByDateBool(dayDate).completedToday;
            dataContext.note = tempGoal.getPropertyByDateBool(dayDate).note;
            // DataContext is set before the pickers are moved; DatePicker_DateChanged casts
            // DataContext to this goal's context type, so it must already hold one when a date
            // change is handled.
            this.DataContext = dataContext;

            // The pickers start at the first entry's date and dayDate, the same range
            // OnNavigatedTo passes in as from and to.
            boolFromDatePicker.Date = tempGoal.boolGoalList[0].dayDate;
            boolToDatePicker.Date = dayDate;

            boolChart.ItemsSource = getDataForPieChart(tempGoal.boolGoalList, from, to, dataContext);
            // Slices take their label from each boolHelper's name and their size from its state.
            boolChart.IndependentValuePath = "name";
            boolChart.DependentValuePath = "state";

            boolGrid.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Refreshes the counts and the pie for a new range, reusing the existing binding object
        /// instead of building a new one.
        /// </summary>
        private void boolGraphDataHandling(DateTime from, DateTime to, boolDataContext dataContext)
        {
            boolChart.ItemsSource = getDataForPieChart(tempGoal.boolGoalList, from, to, dataContext);
            this.DataContext = dataContext;
        }

        /// <summary>
        /// Sets up the number view the first time: a fresh binding object from the goal and the
        /// day's entry, a line chart for from to to, the pickers and the visible grid.
        /// </summary>
        private void numberGraphDataHandling(DateTime from, DateTime to)
        {
            //item for data binding with UI
            numberDataContext dataContext = new numberDataContext();
            dataContext.name = tempGoal.Name;
            dataContext.description = tempGoal.Description;
            dataContext.number = tempGoal.getPropertyByDateNumber(dayDate).number;
            dataContext.note = tempGoal.getPropertyByDateNumber(dayDate).note;

            //create new line series
            Charting.LineSeries ls = new Charting.LineSeries();
            ls.Title = "";

            //getting data for chart
            System.Collections.Generic.List<timeAndNumberHelper> chartSeries = getDataForNumberChart(tempGoal.numberGoalList, from, to, dataContext);

            //setting chart source and data
            ls.ItemsSource = chartSeries;
            ls.IndependentValuePath = "name";
            ls.DependentValuePath = "state";

            //if chart must be showed
            numberChart.Series.Clear();
            // Four or more points get an axis step of a quarter of the day span rounded up, so ten
            // points over 30 days step every 8 days. Axis bounds come from the first and last
            // point, so the points are expected in date order.
            if (chartSeries.Count != 0 && chartSeries.Count > 3)
            {
                ls.IndependentAxis = new Charting.DateTimeAxis { Minimum = chartSeries[0].name, Maximum = chartSeries.Last().name, Orientation = Charting.AxisOrientation.X, IntervalType = Charting.DateTimeIntervalType.Days, Interval = Math.Ceiling((double)(chartSeries.Last().name - chartSeries[0].name).Days / 4) };
                numberChart.Series.Add(ls);
                numberChart.Visibility = Visibility.Visible;
            }
            else if (chartSeries.Count > 1 && chartSeries.Count < 4)
            {
                ls.IndependentAxis = new Charting.DateTimeAxis { Minimum = chartSeries[0].name, Maximum = chartSeries.Last().name, Orientation = Charting.AxisOrientation.X, IntervalType = Charting.DateTimeIntervalType.Days, Interval = Math.Ceiling((double)(chartSeries.Last().name - chartSeries[0].name).Days / 2) };
                numberChart.Series.Add(ls);
                numberChart.Visibility = Visibility.Visible;
            }
            else
            {
                numberChart.Visibility = Visibility.Collapsed;
            }

            // Set before the pickers move, so a date change handled through DatePicker_DateChanged
            // finds a numberDataContext to cast.
            this.DataContext = dataContext;

            //setting date
            numberFromDatePicker.Date = tempGoal.numberGoalList[0].dayDate;
            numberToDatePicker.Date = dayDate;

            numberGrid.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Redraws the number chart for a new range with the existing binding object; the pickers
        /// and grid visibility are left as they are.
        /// </summary>
        private void numberGraphDataHandling(DateTime from, DateTime to, numberDataContext dataContext)
        {
            //create new line series
            Charting.LineSeries ls = new Charting.LineSeries();
            ls.Title = "";

            //getting data for chart
            System.Collections.Generic.List<timeAndNumberHelper> chartSeries = getDataForNumberChart(tempGoal.numberGoalList, from, to, dataContext);

            //setting chart source and data
            ls.ItemsSource = chartSeries;
            ls.IndependentValuePath = "name";
            ls.DependentValuePath = "state";

            //if chart must be showed
            numberChart.Series.Clear();
            if (chartSeries.Count != 0 && chartSeries.Count > 3)
            {
                ls.IndependentAxis = new Charting.DateTimeAxis { Minimum = chartSeries[0].name, Maximum = chartSeries.Last().name, Orientation = Charting.AxisOrientation.X, IntervalType = Charting.DateTimeIntervalType.Days, Interval = Math.Ceiling((double)(chartSeries.Last().name - chartSeries[0].name).Days / 4) };
                numberChart.Series.Add(ls);
                numberChart.Visibility = Visibility.Visible;
            }
            else if (chartSeries.Count > 1 && chartSeries.Count < 4)
            {
                ls.IndependentAxis = new Charting.DateTimeAxis { Minimum = chartSeries[0].name, Maximum = chartSeries.Last().name, Orientation = Charting.AxisOrientation.X, IntervalType = Charting.DateTimeIntervalType.Days, Interval = Math.Ceiling((double)(chartSeries.Last().name - chartSeries[0].name).Days / 2) };
                numberChart.Series.Add(ls);
                numberChart.Visibility = Visibility.Visible;
            }
            else
            {
                numberChart.Visibility = Visibility.Collapsed;
            }

            this.DataContext = dataContext;
        }

        /// <summary>
        /// Sets up the time view the first time, the same way as the number view but with the
        /// chart's values in minutes.
        /// </summary>
        private void timeGraphDataHandling(DateTime from, DateTime to)
        {
            //item for data binding with UI
            timeDataContext dataContext = new timeDataContext();
            dataContext.name = tempGoal.Name;
            dataContext.description = tempGoal.Description;
            dataContext.time = tempGoal.getPropertyByDateTime(dayDate).time;
            dataContext.note = tempGoal.getPropertyByDateTime(dayDate).note;

            //create new line series
            Charting.LineSeries ls = new Charting.LineSeries();
            ls.Title = "";

            //getting data for chart
            System.Collections.Generic.List<timeAndNumberHelper> chartSeries = getDataForTimeChart(tempGoal.timeGoalList, from, to, dataContext);

            //setting chart source and data
            ls.ItemsSource = chartSeries;
            ls.IndependentValuePath = "name";
            ls.DependentValuePath = "state";

            //if chart must be showed
            timeChart.Series.Clear();
            // Axis steps follow the same rule as the number chart: a quarter of the day span for
            // four or more points, half of it for two or three, and a hidden chart otherwise.
            if (chartSeries.Count != 0 && chartSeries.Count > 3)
            {
                ls.IndependentAxis = new Charting.DateTimeAxis { Minimum = chartSeries[0].name, Maximum = chartSeries.Last().name, Orientation = Charting.AxisOrientation.X, IntervalType = Charting.DateTimeIntervalType.Days, Interval = Math.Ceiling((double)(chartSeries.Last().name - chartSeries[0].name).Days / 4) };
                timeChart.Series.Add(ls);
                timeChart.Visibility = Visibility.Visible;
            }
            else if (chartSeries.Count > 1 && chartSeries.Count < 4)
            {
                ls.IndependentAxis = new Charting.DateTimeAxis { Minimum = chartSeries[0].name, Maximum = chartSeries.Last().name, Orientation = Charting.AxisOrientation.X, IntervalType = Charting.DateTimeIntervalType.Days, Interval = Math.Ceiling((double)(chartSeries.Last().name - chartSeries[0].name).Days / 2) };
                timeChart.Series.Add(ls);
                timeChart.Visibility = Visibility.Visible;
            }
            else
            {
                timeChart.Visibility = Visibility.Collapsed;
            }

            // Set before the pickers move, so a date change handled through DatePicker_DateChanged
            // finds a timeDataContext to cast.
            this.DataContext = dataContext;

            //setting date
            timeFromDatePicker.Date = tempGoal.timeGoalList[0].dayDate;
            timeToDatePicker.Date = dayDate;

            timeGrid.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Redraws the time chart for a new range with the existing binding object; the pickers and
        /// grid visibility are left as they are.
        /// </summary>
        private void timeGraphDataHandling(DateTime from, DateTime to, timeDataContext dataContext)
        {
            //create new line series
            Charting.LineSeries ls = new Charting.LineSeries();
            ls.Title = "";

            //getting data for chart
            System.Collections.Generic.List<timeAndNumberHelper> chartSeries = getDataForTimeChart(tempGoal.timeGoalList, from, to, dataContext);

            //setting chart source and data
            ls.ItemsSource = chartSeries;
            ls.IndependentValuePath = "name";
            ls.DependentValuePath = "state";

            //if chart must be showed
            timeChart.Series.Clear();
            if (chartSeries.Count != 0 && chartSeries.Count > 3)
            {
                ls.IndependentAxis = new Charting.DateTimeAxis { Minimum = chartSeries[0].name, Maximum = chartSeries.Last().name, Orientation = Charting.AxisOrientation.X, IntervalType = Charting.DateTimeIntervalType.Days, Interval = Math.Ceiling((double)(chartSeries.Last().name - chartSeries[0].name).Days / 4) };
                timeChart.Series.Add(ls);
                timeChart.Visibility = Visibility.Visible;
            }
            else if (chartSeries.Count > 1 && chartSeries.Count < 4)
            {
                ls.IndependentAxis = new Charting.DateTimeAxis { Minimum = chartSeries[0].name, Maximum = chartSeries.Last().name, Orientation = Charting.AxisOrientation.X, IntervalType = Charting.DateTimeIntervalType.Days, Interval = Math.Ceiling((double)(chartSeries.Last().name - chartSeries[0].name).Days / 2) };
                timeChart.Series.Add(ls);
                timeChart.Visibility = Visibility.Visible;
            }
            else
            {
                timeChart.Visibility = Visibility.Collapsed;
            }

            this.DataContext = dataContext;
        }

        /// <summary>
        /// One handler serves the pickers of all three kinds; it redraws the chart for the kind of
        /// the current goal using that kind's two pickers and the current DataContext.
        /// </summary>
        private void DatePicker_DateChanged(object sender, DatePickerValueChangedEventArgs e)
        {
            switch (tempGoal.Type)
            {
                case DataModel.typeOfGoal.boolGoal:
                    boolGraphDataHandling(boolFromDatePicker.Date.DateTime, boolToDatePicker.Date.DateTime, (boolDataContext)this.DataContext);
                    break;

                case DataModel.typeOfGoal.numberGoal:
                    numberGraphDataHandling(numberFromDatePicker.Date.DateTime, numberToDatePicker.Date.DateTime, (numberDataContext)this.DataContext);
                    break;

                case DataModel.typeOfGoal.timeGoal:
                    timeGraphDataHandling(timeFromDatePicker.Date.DateTime, timeToDatePicker.Date.DateTime, (timeDataContext)this.DataContext);
                    break;
            }
        }

        /// <summary>
        /// Adds 1 to the value now in the box, so 4.5 becomes 5.5; double.Parse throws if the box
        /// does not hold a number.
        /// </summary>
        private void numberPlusButton_Click(object sender, RoutedEventArgs e)
        {
            numberTextBox.Text = (double.Parse(numberTextBox.Text) + 1).ToString();
        }

        /// <summary>
        /// Subtracts 1 from the value now in the box, with the same parsing as the plus button.
        /// </summary>
        private void numberMinusButton_Click(object sender, RoutedEventArgs e)
        {
            numberTextBox.Text = (double.Parse(numberTextBox.Text) - 1).ToString();
        }

        /// <summary>
        /// Writes the elapsed time's components with zero padding, so 1 min 5.3 s shows as 00, 01,
        /// 05 and 300.
        /// </summary>
        private void dt_Tick(object sender, object e)
        {
            if (sw.IsRunning)
            {
                TimeSpan ts = sw.Elapsed;
                hoursTextBox.Text = ts.Hours.ToString("00");
                minutesTextBox.Text = ts.Minutes.ToString("00");
                secondsTextBox.Text = ts.Seconds.ToString("00");
                milisecondsTextBox.Text = ts.Milliseconds.ToString("000");
            }
        }

        /// <summary>
        /// Stopwatch.Start continues from the time already measured, so starting after a stop
        /// resumes instead of restarting.
        /// </summary>
        private void startButton_Click(object sender, RoutedEventArgs e)
        {
            sw.Start();
            dt.Start();
        }

        /// <summary>
        /// Stopping both leaves the boxes at their last ticked values, which the save button then
        /// reads.
        /// </summary>
        private void stopButton_Click(object sender, RoutedEventArgs e)
        {
            if (sw.IsRunning)
            {
                sw.Stop();
                dt.Stop();
            }
        }

        /// <summary>
        /// While running, the stopwatch restarts from zero and keeps counting; while stopped it is
        /// only zeroed, and the boxes keep their old values because no tick updates them.
        /// </summary>
        private void resetButton_Click(object sender, RoutedEventArgs e)
        {
            if (sw.IsRunning)
            {
                sw.Reset();
                sw.Start();
            }
            else sw.Reset();
        }

        /// <summary>
        /// Widens the range to the first and last entries of the kind's list; no chart method is
        /// called here, so the redraw depends on the pickers' date-change handling.
        /// </summary>
        private void showAllDatesButton_Click(object sender, RoutedEventArgs e)
        {
            switch (tempGoal.Type)
            {
                case DataModel.typeOfGoal.boolGoal:
                    boolFromDatePicker.Date = tempGoal.boolGoalList[0].dayDate;
                    boolToDatePicker.Date = tempGoal.boolGoalList.Last().dayDate;
                    break;

                case DataModel.typeOfGoal.numberGoal:
                    numberFromDatePicker.Date = tempGoal.numberGoalList[0].dayDate;
                    numberToDatePicker.Date = tempGoal.numberGoalList.Last().dayDate;
                    break;

                case DataModel.typeOfGoal.timeGoal:
                    timeFromDatePicker.Date = tempGoal.timeGoalList[0].dayDate;
                    timeToDatePicker.Date = tempGoal.timeGoalList.Last().dayDate;
                    break;
            }
        }

        /// <summary>
        /// Keeps a box at a number from 0 to 1000000: empty text, text that does not parse and
        /// values outside that range are replaced by 0. Setting Text raises this event again, but 0
        /// passes every check, so it stops there. A decimal within the range stays as typed.
        /// </summary>
        private void textBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (((TextBox)sender).Text == "")
            {
                ((TextBox)sender).Text = 0.ToString();
            }
            else
            {
                try
                {
                    double x = double.Parse(((TextBox)sender).Text);
                    if (x < 0 || x > 1000000)
                    {
                        ((TextBox)sender).Text = 0.ToString();
                    }
                }
                catch
                {
                    ((TextBox)sender).Text = 0.ToString();
                }
            }
        }

        /// <summary>
        /// Marking the paste handled stops the box from inserting clipboard text, so these boxes
        /// only take typed input.
        /// </summary>
        private void textBox_Paste(object sender, TextControlPasteEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Goes back only when the window content is a Frame with history; otherwise the click does
        /// nothing.
        /// </summary>
        private void backButton_Click(object sender, RoutedEventArgs e)
        {
            Frame rootFrame = Window.Current.Content as Frame;
            if (rootFrame != null && rootFrame.CanGoBack)
            {
                rootFrame.GoBack();
            }
        }

        /// <summary>
        /// App.width is state shared across the app; it is refreshed from the window bounds before
        /// scaleUI reads it.
        /// </summary>
        private void mainGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            App.width = Window.Current.Bounds.Width;
            scaleUI();
        }

        #endregion EVENTS
    }
}
