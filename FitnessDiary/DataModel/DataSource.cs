using FitnessDiary.DataModel;
using Windows.Storage;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.Runtime.Serialization.Json;
using System.IO;
using Windows.Storage.Provider;
using Windows.ApplicationModel.Resources;
using System.ComponentModel;


namespace FitnessDiary.DataModel
{
    /// <summary>
    /// Generic hub data model object.
    /// </summary>
    public class DataSource : INotifyPropertyChanged
    {
        // stores goals
        private ObservableCollection<Goal> _goals;
        // set filename
        private const string fileName = "default.json";
        // set once the file has been read, or found missing on a first run; until then no save
        // writes over it
        private bool dataLoaded;
        // one save at a time, so two saves never open the file together
        private readonly SemaphoreSlim saveLock = new SemaphoreSlim(1, 1);

        // implementation of interface INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        // controls property changes
        private void NotifyPropertyChanged(String propertyName)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Constructor for DataSource.
        /// </summary>
        public DataSource()
        {
            // Starts empty so that adding a goal before any load does not hit a null collection.
            _goals = new ObservableCollection<Goal>();
        }

        /// <summary>
        /// Getter for goals to control that goals get loaded.
        /// </summary>
        /// <returns>goals, if goals are loaded this way</returns>
        public async Task<ObservableCollection<Goal>> GetGoals()
        {
            // Wait for the data to be loaded
            await ensureDataLoaded();
            // The returned instance is replaced only on an import.
            return _goals;
        }

        /// <summary>
        ///  Makes sure the data is loaded.
        /// </summary>
        /// <returns></returns>
        private async Task ensureDataLoaded()
        {
            // The file is read once, so later calls keep the same collection and its unsaved
            // changes.
            if (!dataLoaded)
                await getGoalDataAsync();
        }

        /// <summary>
        /// Loads all goals from a .json file.
        /// </summary>
        /// <returns></returns>
        private async Task getGoalDataAsync()
        {
            // parses from .json to .cs
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(ObservableCollection<Goal>));

            // A missing file leaves an empty collection, so a first run starts with no goals.
            try
            {
                // Open the file.
                using (Stream stream = await ApplicationData.Current.LocalFolder.OpenStreamForReadAsync(fileName))
                {
                    // Read the collection from the file.
                        _goals = (ObservableCollection<Goal>)serializer.ReadObject(stream);
                    // if collection is null create empty one
                    if (_goals == null)
                    {
                        _goals = new ObservableCollection<Goal>();
                    }
                }
                dataLoaded = true;
            }
            // if there is no file yet create empty collection
            catch (FileNotFoundException)
            {
                _goals = new ObservableCollection<Goal>();
                dataLoaded = true;
            }
            // An unreadable or locked file is kept as it is: the goals stay as they were, and the
            // next call reads it again.
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Loads all goals from a .json file.
        /// </summary>
        /// <param name="file">File, to load goals</param>
        /// <returns>False if the file could not be read; the current goals are kept then</returns>
        public async Task<bool> getGoalDataFromFileAsync(StorageFile file)
        {
            // parses from .json to .cs
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(ObservableCollection<Goal>));

            // On a failure to read, the current goals are kept and nothing is saved.
            try
            {
                // Open the file.
                using (Stream stream = await file.OpenStreamForReadAsync())
                {
                    // Read the collection from the file.
                        _goals = (ObservableCollection<Goal>)serializer.ReadObject(stream);
                    // the imported goals replace the saved ones
                    dataLoaded = true;
                    // added so the program saves the data to its simple time storage
                    await saveGoalDataAsync();
                    // Without this, a file holding a JSON null would leave _goals null for later
                    // calls.
                    if (_goals == null)
                    {
                        _goals = new ObservableCollection<Goal>();
                    }
                }
            }
            // the collection couldn't be loaded
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Compiles goal with bool goals.
        /// </summary>
        /// <param name="name">Goals name</param>
        /// <param name="description">Goals description</param>
        /// <param name="type">Goals type</param>
        /// <param name="boolGoalList">Goals list of goals</param>
        public async void AddGoal(string name, string description, typeOfGoal type, List<boolGoal> boolGoalList)
        {
            //creates goal in the local variable
            Goal _tempGoal = new Goal(type);
            // This is async void, so callers cannot await it. The save finishes after the call
            // returns, and a failed save is not reported to them.
            _tempGoal.Name = name;
            _tempGoal.Description = description;
            _tempGoal.Type = type;
            _tempGoal.boolGoalList = boolGoalList;
            // asign ids
            if (_goals.Count == 0) _tempGoal.ID = 0;
            else _tempGoal.ID = _goals.Max(x => x.ID) + 1;
            // adds goal to observable collenction _goals
            _goals.Add(_tempGoal);
            // The whole collection is rewritten on every add.
            await saveGoalDataAsync();
        }

        /// <summary>
        /// Creates goal with number goals.
        /// </summary>
        /// <param name="name">Goals name</param>
        /// <param name="description">Goals description</param>
        /// <param name="type">Goals type</param>
        /// <param name="numberGoalList">Goals list of goals</param>
        public async void AddGoal(string name, string description, typeOfGoal type, List<numberGoal> numberGoalList)
        {
            //creates goal in the local variable
            Goal _tempGoal = new Goal(type);
            _tempGoal.Name = name;
            _tempGoal.Description = description;
            _tempGoal.Type = type;
            _tempGoal.numberGoalList = numberGoalList;
            // asign ids
            if (_goals.Count == 0) _tempGoal.ID = 0;
            else _tempGoal.ID = _goals.Max(x => x.ID) + 1;
            // adds goal to observable collenction _goals
            _goals.Add(_tempGoal);
            // The whole collection is rewritten on every add.
            await saveGoalDataAsync();
        }

        /// <summary>
        /// Creates goal with time goals.
        /// </summary>
        /// <param name="name">Goal name</param>
        /// <param name="description">Goal description</param>
        /// <param name="type">Goal type</param>
        /// <param name="timeGoalList">Goal list of goals</param>
        public async void AddGoal(string name, string description, typeOfGoal type, List<timeGoal> timeGoalList)
        {
            //creates goal in the local variable
            Goal _tempGoal = new Goal(type);
            _tempGoal.Name = name;
            _tempGoal.Description = description;
            _tempGoal.Type = type;
            _tempGoal.timeGoalList = timeGoalList;
            // asign ids
            if (_goals.Count == 0) _tempGoal.ID = 0;
            else _tempGoal.ID = _goals.Max(x => x.ID) + 1;
            // adds goal to observable collenction _goals
            _goals.Add(_tempGoal);
            // The whole collection is rewritten on every add.
            await saveGoalDataAsync();
        }

        /// <summary>
        /// Saves from the current data into the saved data .json file.
        /// </summary>
        /// <returns></returns>
        public async Task saveGoalDataAsync()
        {
            // a file that could not be read is not written over
            if (!dataLoaded) return;

            // parses from .cs to json
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(ObservableCollection<Goal>));

            // waits for a save that is still writing
            await saveLock.WaitAsync();
            try
            {
                // Open the file.
                using (Stream stream = await ApplicationData.Current.LocalFolder.OpenStreamForWriteAsync(fileName, CreationCollisionOption.ReplaceExisting))
                {
                    // Write the collection to the file.
                    try
                    {
                        // The file was already emptied by ReplaceExisting when opened. A failed write
                        // is ignored, so the file may be left empty or partly written.
                        serializer.WriteObject(stream, _goals);
                    }
                    catch
                    {

                    }
                }
            }
            finally
            {
                saveLock.Release();
            }
        }

        /// <summary>
        /// Saves goal into .json file.
        /// </summary>
        /// <param name="file">File to save goals into</param>
        /// <returns>False if the file could not be opened or written</returns>
        public async Task<bool> saveGoalDataToFileAsync(StorageFile file)
        {
            // parses from .cs to json
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(ObservableCollection<Goal>));

            try
            {
                // Open the file.
                using (Stream stream = await file.OpenStreamForWriteAsync())
                {
                    // drop any previous content of the file
                    stream.SetLength(0);
                    // Write the collection to the file.
                    serializer.WriteObject(stream, _goals);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Removes goal
        /// </summary>
        /// <param name="id">Goal id to delete</param>
        /// <returns>Simply makes the async work</returns>
        public async Task RemoveGoal(int id)
        {
            // Single throws InvalidOperationException when no goal has this ID or when several
            // share it, so the caller must pass an existing, unique ID.
            Goal _tempGoal = _goals.Single(x => x.ID == id);
            _goals.Remove(_tempGoal);
            await saveGoalDataAsync();
            // Raised only after the save has finished.
            NotifyPropertyChanged("_goals");
        }

        /// <summary>
        /// Get goals which are meant to be at a date.
        /// </summary>
        /// <param name="day">Date, goals are meant to be on</param>
        /// <returns>List of goals</returns>
        public ObservableCollection<Goal> GetGoalsByDate(DateTime day)
        {
            // creates list to save goals in
            var _goalByDate = new ObservableCollection<Goal>();
            // runs trough all goals
            foreach (var goal in _goals)
            {
                // sorts through the boolGoalList as they are sorted by date
                switch (goal.Type)
                {
                    // Equals compares the full DateTime, time of day included, so day must carry
                    // the same time as the stored dayDate to match.
                    case typeOfGoal.boolGoal:
                        // Single throws InvalidOperationException on zero matches and on more than
                        // one, so a goal listing the same day twice is left out, the same as a
                        // goal without that day.
                        try
                        {
                            // because the goals are sorted by date the var has to be in the list or not
                            // try to find as boolGoal
                            goal.boolGoalList.Single(x => x.dayDate.Equals(day));
                            // if it exists add
                            _goalByDate.Add(goal);
                        }
                        catch (InvalidOperationException)
                        {
                            // else do nothing
                        }
                        // break out of the switch
                        break;
                    // same as boolGoal
                    case typeOfGoal.numberGoal:
                        try
                        {
                            // Same rule as for bool goals: exactly one entry must match day.
                            goal.numberGoalList.Single(x => x.dayDate.Equals(day));
                            _goalByDate.Add(goal);
                        }
                        catch (InvalidOperationException)
                        {
                            // same as above
                        }
                        break;
                    // same as boolGoal
                    case typeOfGoal.timeGoal:
                        try
                        {
                            // Same rule as for bool goals: exactly one entry must match day.
                            goal.timeGoalList.Single(x => x.dayDate.Equals(day));
                            _goalByDate.Add(goal);
                        }
                        catch (InvalidOperationException)
                        {
                            // same as above
                        }
                        break;
                    default:
                        break;
                }
            }
            // This is a new collection, so adding to or removing from it does not change _goals.
            return _goalByDate;
        }

        /// <summary>
        /// Is sued to create goals by selected days in the week
        /// </summary>
        /// <param name="type">Type of goal</param>
        /// <param name="name">Goal name</param>
        /// <param name="description">Goal description</param>
        /// <param name="from">Date, goal is supposed to start</param>
        /// <param name="to">Date, goal is supposed to end</param>
        /// <param name="days">Days in the week</param>
        /// <returns>True if worked, false if something went wrong</returns>
        public bool compileWeekDays(typeOfGoal type, string name, string description, DateTimeOffset from, DateTimeOffset to, bool[] days)
        {
            // checks if from is before to and if the days array has any true in it
            if ((from > to) || (!days.Contains(true)))
            {
                // days must have at least seven entries, indexed by DayOfWeek with Sunday as 0 and
                // Saturday as 6. A range that yields no selected day still creates a goal with an
                // empty list.
                return false;
            }

            // If the description is null, it is kept as null and the standard text is not applied.
            ResourceLoader localizer = new ResourceLoader();

            // counter for limiting the total amount of goals in case of dumb input
            double iterate = 0.0;
            // if goal has no description give it a standardized one 
            if (description == "")
                description = localizer.GetString("noDescription");

            // diferentiates between the type of goals
            switch (type)
            {
                // bool goals
                case typeOfGoal.boolGoal:
                    // creates temporary list of goals which should appear in the view
                    List<boolGoal> _days = new List<boolGoal>();
                    // runs from day from to day to
                    for (; from <= to; from = from.AddDays(1))
                    {
                        // limits iterations
                        if (iterate > (365.0 * 2 + 1)) return false;
                        // checks input if day at is to be taken in
                        if (days[(int)from.DayOfWeek])
                        {
                            // adds bool goal to list
                            _days.Add(new boolGoal(from.DateTime, false));
                            // Only selected days are counted. After 732 entries have been added,
                            // the next pass through the loop returns false before AddGoal runs, so
                            // no goal is created at all. For example, with every weekday selected,
                            // a range of three years gives about 1096 days and returns false.
                            iterate++;
                        }
                    }
                    // adds to _goals
                    App.DataModel.AddGoal(name, description, type, _days);
                    // AddGoal runs on App.DataModel, not necessarily on this instance.
                    break;

                // number goals
                case typeOfGoal.numberGoal:
                    // creates temporary list of goals which should appear in the view
                    List<numberGoal> numberdays = new List<numberGoal>();
                    // runs from day from to day to
                    for (; from <= to; from = from.AddDays(1))
                    {
                        // limits iterations
                        if (iterate > (365.0 * 2 + 1)) return false;
                        // checks input if day at is to be taken in
                        if (days[(int)from.DayOfWeek])
                        {
                            // adds number goal to list
                            numberdays.Add(new numberGoal(from.DateTime, 0.0));
                            // Same cap as for bool goals. Each day starts at 0.0.
                            iterate++;
                        }
                    }
                    // adds to _goals
                    App.DataModel.AddGoal(name, description, type, numberdays);
                    break;

                // time goals
                case typeOfGoal.timeGoal:
                    // creates temporary list of goals which should appear in the view
                    List<timeGoal> timedays = new List<timeGoal>();
                    // runs from day from to day to
                    for (; from <= to; from = from.AddDays(1))
                    {
                        // limits iterations
                        if (iterate > (365.0 * 2 + 1)) return false;
                        // checks input if day at is to be taken in
                        if (days[(int)from.DayOfWeek])
                        {
                            // adds time goal to list
                            timedays.Add(new timeGoal(from.DateTime, TimeSpan.Zero));
                            // Same cap as for bool goals. Each day starts at a zero duration.
                            iterate++;
                        }
                    }
                    // adds to _goals
                    App.DataModel.AddGoal(name, description, type, timedays);
                    // True here means the goal was queued; its save may still be running.
                    break;
                default:
                    break;
            }
            // An unknown type also returns true without adding anything.
            return true;
        }

        /// <summary>
        /// Searches and returns a specific Goal
        /// </summary>
        /// <param name="id">Goals ID</param>
        /// <returns>Goal by ID</returns>
        public Goal GetGoalByID(int id)
        {
            // Throws InvalidOperationException when the ID is missing or appears more than once in
            // the loaded collection.
            return _goals.Single(x => x.ID == id);
        }

        /// <summary>
        /// Deletes a set goal date
        /// </summary>
        /// <param name="goal">Goal</param>
        /// <param name="date">Goal date</param>
        public void deleteGoalDate(Goal goal, DateTime date)
        {
            // removes goals from the goals list
            switch (goal.Type)
            {
                case typeOfGoal.boolGoal:
                    // Single throws when the date is missing or listed twice. This change is only
                    // in memory; it reaches the file on the next save.
                    goal.boolGoalList.Remove(goal.boolGoalList.Single(x => (x.dayDate == date)));
                    break;
                case typeOfGoal.numberGoal:
                    goal.numberGoalList.Remove(goal.numberGoalList.Single(x => (x.dayDate == date)));
                    break;
                case typeOfGoal.timeGoal:
                    goal.timeGoalList.Remove(goal.timeGoalList.Single(x => (x.dayDate == date)));
                    break;
                default:
                    break;
            }
        }
    }
}
