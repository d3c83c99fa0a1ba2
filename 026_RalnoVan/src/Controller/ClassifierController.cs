/*
 * Keeps a rolling density model of incoming sweeps, derives an outline from it, and manages
 * classifier signatures stored through a database handler, handing the enabled ones to a
 * classification engine. Sweeps arrive through data window events, go into the
 * ClassifySweepCollection, and its normalized density map feeds the outline creator, after which
 * the outline view is refreshed. A time span change rebuilds the whole model from the window on a
 * separate thread, under the same lock as incremental updates. Initialize must run before the
 * model, engine or database are used, and Dispose unsubscribes the handlers that the constructor
 * attaches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalnoVan.View;
using RalnoVan.DeviceClassification;
using RalnoVan.Model;
using RalnoVan.View.ClassifierSignatureViews;
using RalnoVan.Properties;

namespace RalnoVan.Controller
{
  public sealed class ClassifierController
  {
    #region views
    private DensityView _myDensityView;
    private ClassifierSignatureManagerView _myClassifierManagerView;
    private OutlineView _myOutlineView;
    #endregion

    #region fields
    private ClassifySweepCollection _myClassifySweepCollection;
    private DensityOutlineCreator _myDensityOutlineCreator;
    private DeviceClassificationEngine _myDeviceClassificationEngine;
    private ClassifiedDeviceCollection _myTransmitterCollection;
    private ClassifierDatabaseHandler _myDatabaseHandler;
    private List<ClassifierSignature> _myClassifierList;
    #endregion

    #region constructors

    /// <summary>
    /// Seeds the persisted active signature list with three template entries only when no list has
    /// been stored yet; RepopulateActiveSignatures later clears it and refills it with database
    /// ids.
    /// </summary>
    static ClassifierController()
    {
      if (Settings.Default.ActiveSignatures == null)
      {
        var activeSignatures = new System.Collections.Specialized.StringCollection();
        activeSignatures.Add(ClassifierStringTemplates.dect101);
        activeSignatures.Add(ClassifierStringTemplates.dect801);
        activeSignatures.Add(ClassifierStringTemplates.dect601);
        Settings.Default.ActiveSignatures = activeSignatures;
      }
    }

    /// <summary>
    /// These handlers can fire before Initialize has run; both paths tolerate a missing sweep
    /// collection.
    /// </summary>
    public ClassifierController()
    {
      // The handlers are unsubscribed in Dispose.
      DataPlayer.Instance.MyDataWindow.WispyDataAlteredEvent += DataWindow_WispyDataAlteredEvent;
      DataPlayer.Instance.MyDataWindow.TimeSpanAlteredEvent += DataWindow_TimeSpanAlteredEvent;
    }

    #endregion

    #region properties
    public float MinFrequencyMhz
    {
      get { return IncomingSweepCollection.Instance.MyDeviceModel.MyMinFrequencyMhz; }
    }

    public float MaxFrequencyMhz
    {
      get { return IncomingSweepCollection.Instance.MyDeviceModel.MyMaxFrequencyMhz; }
    }

    private ClassifySweepCollection MyClassifySweepCollection
    {
      get { return _myClassifySweepCollection; }
      set { _myClassifySweepCollection = value; }
    }

    public DensityOutlineCreator MyDensityOutlineCreator
    {
      get { return _myDensityOutlineCreator; }
      set { _myDensityOutlineCreator = value; }
    }

    private DeviceClassificationEngine MyDeviceClassificationEngine
    {
      get { return _myDeviceClassificationEngine; }
      set { _myDeviceClassificationEngine = value; }
    }

    private ClassifiedDeviceCollection MyTransmitterCollection
    {
      get { return _myTransmitterCollection; }
      set { _myTransmitterCollection = value; }
    }

    public DensityView MyDensityView
    {
      get { return _myDensityView; }
      // When this is set before Initialize, the collection and creator passed on are still null;
      // Initialize assigns them again.
      set
      {
        _myDensityView = value;
        if (_myDensityView != null)
        {
          _myDensityView.MyClassifiedDeviceCollection = MyTransmitterCollection;
          _myDensityView.MyDensityOutlineCreator = MyDensityOutlineCreator;
        }
      }
    }

    public OutlineView MyOutlineView
    {
      get { return _myOutlineView; }
      set
      {
        _myOutlineView = value;
        if (_myOutlineView != null)
        {
          _myOutlineView.Initialize();
          _myOutlineView.MyTransmitterCollection = MyTransmitterCollection;
          _myOutlineView.MyDensityOutlineCreator = MyDensityOutlineCreator;
        }
      }
    }

    public ClassifierSignatureManagerView MyClassifierManagerView
    {
      get { return _myClassifierManagerView; }
      // Moves the deletion subscription from the old view to the new one so a replaced view no
      // longer triggers removals, then redraws the blocks; assigning null only unsubscribes.
      set
      {
        if (_myClassifierManagerView != null)
          MyClassifierManagerView.ClassifierDeletedEvent -= MyClassifierManagerView_ClassifierDeletedEvent;
        _myClassifierManagerView = value;
        if (value != null)
          MyClassifierManagerView.ClassifierDeletedEvent += MyClassifierManagerView_ClassifierDeletedEvent;
        RebuildClassifiers();
      }
    }

    private ClassifierDatabaseHandler MyDatabaseHandler
    {
      get { return _myDatabaseHandler; }
      set { _myDatabaseHandler = value; }
    }

    public List<ClassifierSignature> MyClassifierList
    {
      get { return _myClassifierList; }
      private set { _myClassifierList = value; }
    }

    #endregion

    #region public methods

    //recalculates normalized density / outline after shutter time is altered
    public void DataWindow_WispyDataAlteredEvent(object sender, DataWindowDataEventArgs<SweepData> e)
    {
      // Before Initialize there is no sweep collection, so events are ignored.
      if (MyClassifySweepCollection == null)
        return;

      // Serializes incremental updates with RebuildModel so both never change the density maps at
      // once.
      lock (this)
      {
        if (e.AddedData != null)//this was only firing when there was added data
        {
          // Picks up a changed window-size setting on the next batch; AddSweeps then trims the
          // excess oldest sweeps.
          if (MyClassifySweepCollection.MyMaxSweeps !=
              Settings.Default.SweepsInClassifySweepCollection)
            MyClassifySweepCollection.MyMaxSweeps = Settings.Default.SweepsInClassifySweepCollection;
          MyClassifySweepCollection.AddSweeps(e.AddedData);
        }
        // The outline is recalculated even when the event carried no added data.
        MyDensityOutlineCreator.CalculateOutline(MyClassifySweepCollection.MyNormalizedDensityMap);
        if (MyOutlineView != null)
          MyOutlineView.UpdateOutline();
      }
    }

    public void DataWindow_TimeSpanAlteredEvent(object sender, TimeSpanAlteredEventArgs e)
    {
      lock (this)
      {
        // The lock only guards thread creation; RebuildModel takes the same lock on its own thread.
        var thread = new System.Threading.Thread(RebuildModel);
        thread.Start();
      }
    }

    void MyClassifierManagerView_ClassifierDeletedEvent(object sender, ClassifierUpdateEventArgs e)
    {
      var RemovedClassifier = RemoveClassifier(e.MyUpdatedClassifer);
    }

    public bool RemoveClassifier(ClassifierSignature classifierSignature)
    {
      // Seeded signatures are refused with false. For user signatures the database row goes first,
      // then the list entry; the engine and the view are refreshed last so both reflect the
      // removal.
      if (!classifierSignature.IsUserDefined)
        return false; //cannot delete seeded classifiers
      MyDatabaseHandler.Remove(classifierSignature.MyDbId);
      var boolean = MyClassifierList.Remove(classifierSignature);

      MyDeviceClassificationEngine.MyActiveSignatures = RepopulateActiveSignatures();
      RebuildClassifiers();
      return true;
    }

    public void Initialize()
    {
      //initialize models
      var rpS = IncomingSweepCollection.Instance.MyDeviceModel.MyReadingsPerSweep;
      var rssiMax = IncomingSweepCollection.Instance.MyDeviceModel.MyRssiMax;
      if (_myClassifySweepCollection != null) _myClassifySweepCollection.Clear();
      _myClassifySweepCollection = new ClassifySweepCollection(rpS, rssiMax)
                                     {MyMaxSweeps = Settings.Default.SweepsInClassifySweepCollection};
      _myDensityOutlineCreator = null;
      _myDensityOutlineCreator = new DensityOutlineCreator();
      _myDensityOutlineCreator.MyNoiseFloor = IncomingSweepCollection.Instance.MyDeviceModel.MyExpectedNoiseFloorRssi;
      if (_myTransmitterCollection != null) _myTransmitterCollection.Clear();
      _myTransmitterCollection = new ClassifiedDeviceCollection();
      // The old engine is disposed here and a new one is built in the finally block once the
      // signature list is loaded.
      if (_myDeviceClassificationEngine != null)
      {
        _myDeviceClassificationEngine.Dispose();
        _myDeviceClassificationEngine = null;
      }

      if (_myDensityView != null)
      {
        _myDensityView.ConfigureForIsc();
        _myDensityView.MyClassifiedDeviceCollection = MyTransmitterCollection;
        _myDensityView.MyDensityOutlineCreator = MyDensityOutlineCreator;
      }
      if (_myOutlineView != null)
      {
        _myOutlineView.Initialize();
        _myOutlineView.MyTransmitterCollection = MyTransmitterCollection;
        _myOutlineView.MyDensityOutlineCreator = MyDensityOutlineCreator;
      }

      //initialize classifiers
      try
      {
        // A NonCrashingException from the database is shown as a toast, and the finally block
        // still loads classifiers and builds the engine.
        _myDatabaseHandler = new ClassifierDatabaseHandler();
        _myDatabaseHandler.Initialize();

      }
	  catch (NonCrashingException noCrashError)
	  {
		ViewCollection.ToastException(noCrashError);
	  }
      finally
      {
        // A null fetch becomes an empty list, so the later Find, Add and FindAll calls have a list
        // to work on.
        _myClassifierList = _myDatabaseHandler.FetchClassifiers() ?? new List<ClassifierSignature>();
        _myDeviceClassificationEngine = new DeviceClassificationEngine(MyTransmitterCollection,
                                                                       RepopulateActiveSignatures());
        // This is the first point where the engine exists, so the view's classifier blocks can be
        // built.
        RebuildClassifiers();
      }
    }

    public void Dispose()
    {
      DataPlayer.Instance.MyDataWindow.WispyDataAlteredEvent -= DataWindow_WispyDataAlteredEvent;
      DataPlayer.Instance.MyDataWindow.TimeSpanAlteredEvent -= DataWindow_TimeSpanAlteredEvent;
      _myDatabaseHandler.Dispose();
      if (_myClassifySweepCollection != null)
        _myClassifySweepCollection.Clear();
      MyDensityOutlineCreator = null;
      if (_myTransmitterCollection != null)
        _myTransmitterCollection.Clear();
      if (_myDeviceClassificationEngine != null)
      {
        _myDeviceClassificationEngine.Dispose();
        _myDeviceClassificationEngine = null;
      }
      _myClassifierManagerView.Dispose();
      MyClassifierManagerView = null;
    }

    /// <summary>
    /// When isNew is true, the signature is listed and enabled only if the insert returns an id;
    /// otherwise it is returned unlisted. When isNew is false, the existing signature with exactly
    /// the same name absorbs the new one, is enabled and updated. For example, combining a
    /// signature named "X" when no "X" is listed returns null and leaves the engine untouched.
    /// </summary>
    public ClassifierSignature AddClassifier(ClassifierSignature newClassifierSignature, bool isNew)
    {
      if (isNew)
      {
        int? classifierDatabaseId = MyDatabaseHandler.Insert(newClassifierSignature);
        if (classifierDatabaseId != null)
        {
          newClassifierSignature.IsEnabled = true;
          _myClassifierList.Add(newClassifierSignature);
          newClassifierSignature.MyDbId = classifierDatabaseId;
          
        }
      }
      else
      {
        string name = newClassifierSignature.MyName;
        ClassifierSignature currentSignature =
          _myClassifierList.Find(delegate (ClassifierSignature e)
                                           { return e.MyName.Equals(name); });
        if (currentSignature == null)
          return currentSignature;

        currentSignature.Combine(newClassifierSignature);
        currentSignature.IsEnabled = true;
        currentSignature.MyDbId = _myDatabaseHandler.Update(currentSignature);
        newClassifierSignature = currentSignature;
      }
      _myDeviceClassificationEngine.MyActiveSignatures = RepopulateActiveSignatures();
      RebuildClassifiers();
      return newClassifierSignature;
    }

    /// <summary>
    /// Runs on the thread started by DataWindow_TimeSpanAlteredEvent. Without Initialize, the null
    /// collection throws and the catch makes the rebuild a no-op.
    /// </summary>
    private void RebuildModel()
    {
      lock (this)
      try//IEnumerator Fix
      {
        MyClassifySweepCollection.Clear();
        // Copies the window's sweeps into a new list first, so AddSweeps enumerates a snapshot
        // rather than the live window collection.
        var sweeps = new List<SweepData>(DataPlayer.Instance.MyDataWindow.MyDataWindowSweepCollection);
        if (sweeps.Count > 0)
        {
          MyClassifySweepCollection.AddSweeps(sweeps);
        }
        // With an empty window the outline is computed from the freshly cleared, all-zero map.
        MyDensityOutlineCreator.CalculateOutline(MyClassifySweepCollection.MyNormalizedDensityMap);
        if (MyOutlineView != null)
          MyOutlineView.UpdateOutline();
      }
      catch (NullReferenceException)
      {
      }
    }

    /// <summary>
    /// Creates a classifier from the current outline and adds or combines it.
    /// </summary>
    /// <param name="name">name of classifier</param>
    /// <param name="signatureCategory">category of classifier</param>
    /// <param name="isNew">denotes if somehting should be added or combined</param>
    /// <param name="startFreqIndex">start freq</param>
    /// <param name="stopFreqIndex">stop freq</param>
    /// <returns>the created classifier.</returns>
    public ClassifierSignature CreateUserDefinedClassifier(string name, ClassifierSignatureCategory signatureCategory,
                              bool isNew, int startFreqIndex, int stopFreqIndex)
    {
      // The outline arrays are cloned so later outline recalculations do not change the stored
      // signature's data.
      var newClassifierSignature =
        new ClassifierSignature(name,
                                signatureCategory,
                                (float[]) _myDensityOutlineCreator.MyAmplitudes.Clone(),
                                (float[]) _myDensityOutlineCreator.MyDensities.Clone(),
                                startFreqIndex, stopFreqIndex);
      ClassifierSignature returnSignture = AddClassifier(newClassifierSignature, isNew);
      return newClassifierSignature;
    }

    public IEnumerable<string> GetUserClassifiersNames()
    {
      // ToList materializes the names, so callers get a snapshot that later list changes do not
      // affect.
      return _myClassifierList.Where(classifier => classifier.IsUserDefined).Select(classifier => classifier.MyName).ToList();
    }

    public void RebuildClassifiers()
    {
      // Clears the density view's selected signature before the blocks are rebuilt; blocks are
      // built only when both the view and the engine exist, spanning the device's frequency range.
      if (_myDensityView != null)
        _myDensityView.MyClassifierSignature = null;
      if (_myClassifierManagerView != null && _myDeviceClassificationEngine != null)
        _myClassifierManagerView.BuildClassifierBlocks(_myClassifierList,
                                                       MinFrequencyMhz,
                                                       MaxFrequencyMhz);
    }

    public void EditClassifier(ClassifierSignature c)
    {
      // Persists the edit and refreshes the engine's signature set, but does not rebuild the
      // view's blocks.
      _myDatabaseHandler.Edit(c);
      _myDeviceClassificationEngine.MyActiveSignatures = RepopulateActiveSignatures();
    }
    #endregion

    #region private methods

    private List<ClassifierSignature> RepopulateActiveSignatures()
    {
      // Returns the enabled signatures and rewrites the persisted setting with their database ids.
      // For example, ids 3 (enabled) and 5 (disabled) leave the setting holding only "3" and give
      // the engine one signature. With no list loaded, an empty list is returned and the setting
      // is left unchanged.
      List<ClassifierSignature> activeSignatures = new List<ClassifierSignature>();
      if(_myClassifierList != null)
      {
        activeSignatures = _myClassifierList.FindAll(x => x.IsEnabled);
        Settings.Default.ActiveSignatures.Clear();
        foreach (ClassifierSignature v in activeSignatures)
        {
          if (v.IsEnabled)
          {
            int i = Settings.Default.ActiveSignatures.Add((v.MyDbId).ToString());
          }
        }
      }
      return activeSignatures; 
    }
    #endregion
  }
}
