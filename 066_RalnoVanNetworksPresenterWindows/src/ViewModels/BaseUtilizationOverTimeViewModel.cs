/*
 * Base view model for a utilization-over-time graph that renders its axes and gridlines into
 * frozen bitmaps and leaves the plotted content to subclasses through CreateCompositeImage. A size
 * change arriving through the ItsViewModelControlSize setter or the size-changed command leads to
 * UpdateGraph. UpdateGraph redraws both axes when they are flagged or missing, otherwise only the
 * x axis, and then the content. UpdateYAxisBounds raises the y maximum and flags the axes, so the
 * new scale appears on the next UpdateGraph. Event-aggregator subscriptions keep the time span and
 * scale factor current, but only drawings made after a change use them.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Models;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Inssider.Drawing;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.NetworksPresenter.Windows.Drawing;
using RalnoVan.WiFiAnalytics.Models;
using Microsoft.Practices.Prism.Commands;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
  public abstract class BaseUtilizationOverTimeViewModel : NotificationObject
  {
    /// <summary>
    /// Starting top of the y axis and the initial value of _yAxisMax; the bottom, ItsYAxisMin, is
    /// always zero.
    /// </summary>
    protected const float DEFAULT_Y_MAX = 0.07f;
    private readonly IEventAggregator _eventAggregator;
    private readonly IAppSettingsAccessor _settingsAccessor;
    private readonly ITimeframeSynchronizer _timeframeSynchronizer;
    protected readonly ScanningStateModel _scanningStateModel;
    private BitmapSource _compositeImageSource;
    /// <summary>
    /// Time window the x axis covers, in whole seconds, taken first from the synchronizer and later
    /// from the applicationTimeSpanSeconds setting.
    /// </summary>
    internal TimeSpan _graphTimeSpan;
    private Size _viewModelControlSize;
    private BitmapSource _xAxisImageSource;
    private BitmapSource _yAxisImageSource;
    private BitmapSource _yAxisLinesImageSource;
    private NetworkDrawingSizeInitializer _drawingSizeInitializer;
    private float _yAxisMax = DEFAULT_Y_MAX;
    private float _yAxisStepSize = 0.05f;
    private double _scaleFactor;
    /// <summary>
    /// Set when the control size or the y maximum changes, and cleared only at the end of
    /// DrawBothAxes.
    /// </summary>
    private bool _axesNeedRedraw;
    private ICommand _sizeChangedCommand;

    public BitmapSource ItsCompositeImageSource
    {
      get
      {
        return this._compositeImageSource;
      }
      set
      {
        if (this._compositeImageSource == value)
          return;
        this._compositeImageSource = value;
        // A null image is stored and announced without freezing; a non-null one is frozen first,
        // so it can no longer change and WPF can share it across threads.
        if (this._compositeImageSource != null)
          this._compositeImageSource.Freeze();
        this.RaisePropertyChanged(() => this.ItsCompositeImageSource);
      }
    }

    public ICommand ItsSizeChangedCommand
    {
      get
      {
        return this._sizeChangedCommand;
      }
      protected set
      {
        this._sizeChangedCommand = value;
      }
    }

    public Size ItsViewModelControlSize
    {
      get
      {
        return this._viewModelControlSize;
      }
      set
      {
        // This setter redraws at once, with the axes flagged, because a new size changes every
        // bitmap's dimensions.
        if (this._viewModelControlSize == value)
          return;
        this._viewModelControlSize = value;
        this._axesNeedRedraw = true;
        this.UpdateGraph();
      }
    }

    public BitmapSource ItsXAxisImageSource
    {
      get
      {
        return this._xAxisImageSource;
      }
      set
      {
        if (this._xAxisImageSource == value)
          return;
        this._xAxisImageSource = value;
        if (this._xAxisImageSource != null)
          this._xAxisImageSource.Freeze();
        this.RaisePropertyChanged(() => this.ItsXAxisImageSource);
      }
    }

    public BitmapSource ItsYAxisImageSource
    {
      get
      {
        return this._yAxisImageSource;
      }
      set
      {
        if (this._yAxisImageSource == value)
          return;
        this._yAxisImageSource = value;
        if (this._yAxisImageSource != null)
          this._yAxisImageSource.Freeze();
        this.RaisePropertyChanged(() => this.ItsYAxisImageSource);
      }
    }

    public BitmapSource ItsYAxisLinesImageSource
    {
      get
      {
        return this._yAxisLinesImageSource;
      }
      set
      {
        if (this._yAxisLinesImageSource == value)
          return;
        this._yAxisLinesImageSource = value;
        if (this._yAxisLinesImageSource != null)
          this._yAxisLinesImageSource.Freeze();
        this.RaisePropertyChanged(() => this.ItsYAxisLinesImageSource);
      }
    }

    public float ItsYAxisMin
    {
      get
      {
        return 0.0f;
      }
    }

    public float ItsYAxisMax
    {
      get
      {
        return this._yAxisMax;
      }
      set
      {
        // Changes under 0.001 are ignored so float drift does not force an axis redraw; no
        // notification is raised, and the redraw waits for the next UpdateGraph.
        if (Math.Abs(value - this._yAxisMax) < 0.001f)
          return;
        this._yAxisMax = value;
        this._axesNeedRedraw = true;
      }
    }

    public float ItsYAxisStepSize
    {
      get
      {
        return this._yAxisStepSize;
      }
      set
      {
        // No change check or redraw flag here; only DrawBothAxes reads the step.
        this._yAxisStepSize = value;
      }
    }

    /// <summary>
    /// Fields are assigned before InitializeCommands because it reads the synchronizer and the
    /// aggregator.
    /// </summary>
    public BaseUtilizationOverTimeViewModel(IEventAggregator eventAggregator, IAppSettingsAccessor setttingsAccessor, ITimeframeSynchronizer timeframeSynchronizer, ScanningStateModel scanningStateModel)
    {
      this._eventAggregator = eventAggregator;
      this._settingsAccessor = setttingsAccessor;
      this._timeframeSynchronizer = timeframeSynchronizer;
      this._scanningStateModel = scanningStateModel;
      this._scaleFactor = 1.0;
      this.InitializeCommands();
    }

    private void InitializeCommands()
    {
      this.ItsSizeChangedCommand = new DelegateCommand<object>(this.OnSizeChanged);
      // The cast truncates any fractional seconds of the synchronizer's span.
      this._graphTimeSpan = new TimeSpan(0, 0, (int) this._timeframeSynchronizer.ItsTimeSpanSeconds);
      this._drawingSizeInitializer = new NetworkDrawingSizeInitializer(this._eventAggregator);
      this.RegisterForAppSettingsChanges();
    }

    private void RegisterForAppSettingsChanges()
    {
      // The filter passes only the applicationTimeSpanSeconds setting, and the handler runs on the
      // publisher's thread.
      this._eventAggregator.GetEvent<AppSettingUpdatedEvent<int>>().Subscribe(new Action<AppSetting<int>>(this.OnAppSettingUpdated), ThreadOption.PublisherThread, false, setting => setting.Key == "applicationTimeSpanSeconds");
      this._eventAggregator.GetEvent<WindowScalingEvent>().Subscribe(new Action<float>(scale => this.OnWindowScalingChanged(scale)));
    }

    private void OnWindowScalingChanged(double scaleFactor) => this._scaleFactor = scaleFactor;

    /// <summary>
    /// Only the stored span changes here; the x axis shows it on the next UpdateGraph.
    /// </summary>
    private void OnAppSettingUpdated(AppSetting<int> setting) => this._graphTimeSpan = new TimeSpan(0, 0, setting.NewValue);

    private void OnSizeChanged(object parameter)
    {
      Size newSize = (Size) parameter;
      // Skips if the stored size has no positive area yet, or if both dimensions differ by under
      // one pixel (stored 400x300, new 400.5x300.4 is skipped); UpdateGraph then draws at the
      // stored size, not at newSize.
      if (this._viewModelControlSize.Width <= 0.0 || this._viewModelControlSize.Height <= 0.0 || Math.Abs(Math.Abs(this._viewModelControlSize.Height - newSize.Height)) < 1.0 && Math.Abs(Math.Abs(this._viewModelControlSize.Width - newSize.Width)) < 1.0)
        return;
      this.UpdateGraph();
    }

    protected void UpdateYAxisBounds(float yValue)
    {
      // The top grows once a value comes within one step of it. With max 0.07 and step 0.05,
      // yValue 0.03 exceeds 0.02, so the max becomes 0.08, the range is 0.08 and the step stays
      // 0.05. The bounds never shrink here.
      if ((double) yValue > (double) this.ItsYAxisMax - (double) this.ItsYAxisStepSize)
      {
        this.ItsYAxisMax = yValue + this.ItsYAxisStepSize;
        float yRange = this.ItsYAxisMax - this.ItsYAxisMin;
        this.ItsYAxisStepSize = yRange > 0.75f ? 0.2f : (yRange > 0.4f ? 0.1f : 0.05f);
      }
    }

    protected void UpdateGraph()
    {
      Size size = this.ItsViewModelControlSize;
      // A zero-sized control has nothing to draw into.
      if (Math.Abs(size.Height) < 0.001 || Math.Abs(size.Width) < 0.001)
        return;
      // The x axis labels come from the scanning model's current time frame, so that axis is
      // redrawn on every update even when the y side is unchanged.
      if (this.ItsXAxisImageSource == null || this.ItsYAxisImageSource == null || this._axesNeedRedraw)
        this.DrawBothAxes();
      else
        this.DrawXAxis();
      this.DrawContent();
    }

    protected void DrawContent()
    {
      this.ItsCompositeImageSource = this.CreateCompositeImage();
    }

    protected void DrawBothAxes()
    {
      List<float> axisValues = new List<float>();
      float yValue = 0.0f;
      // The loop stops a quarter step below the top, so no tick is placed right under the maximum.
      // With max 0.08 and step 0.05 the limit is 0.0675 and the list becomes 0, 0, 0.05.
      float yLimit = this._yAxisMax - this.ItsYAxisStepSize / 4f;
      axisValues.Add(yValue);
      do
      {
        axisValues.Add(yValue);
        yValue += this.ItsYAxisStepSize;
      }
      while (yValue < yLimit);
      YAxisUtilizationDrawableData utilizationDrawableData = new YAxisUtilizationDrawableData(NetworkGraphYAxisAlignmentEnum.Left, axisValues, this.ItsYAxisMin, this.ItsYAxisMax, 25, this._scaleFactor, null);
      GraphUtilizationLinesDrawableData drawableData = new GraphUtilizationLinesDrawableData(NetworkGraphYAxisAlignmentEnum.Left, axisValues, this.ItsYAxisMin, this.ItsYAxisMax);
      XAxisOverTimeDrawableData overTimeDrawableData = new XAxisOverTimeDrawableData(this._graphTimeSpan, this._scanningStateModel.ItsTimeFrameDateTime.ToUniversalTime(), (float) this._scaleFactor);
      // The y axis is a fixed 35 pixels wide and the x axis 25 pixels tall, so the gridline area
      // and the x axis lose those amounts from the control size.
      this.ItsYAxisImageSource = utilizationDrawableData.GetBitmap(new SizeParameters(35, (int) this._viewModelControlSize.Height, this._scaleFactor));
      this.ItsYAxisLinesImageSource = drawableData.GetBitmap(new SizeParameters((int) this._viewModelControlSize.Width - 35, (int) (this._viewModelControlSize.Height - 25.0), this._scaleFactor));
      this.ItsXAxisImageSource = overTimeDrawableData.GetBitmap(new SizeParameters((int) this._viewModelControlSize.Width - 35, 25, this._scaleFactor));
      this._axesNeedRedraw = false;
    }

    protected void DrawXAxis()
    {
      XAxisOverTimeDrawableData overTimeDrawableData = new XAxisOverTimeDrawableData(this._graphTimeSpan, this._scanningStateModel.ItsTimeFrameDateTime.ToUniversalTime(), (float) this._scaleFactor);
      this.ItsXAxisImageSource = overTimeDrawableData.GetBitmap(new SizeParameters((int) this._viewModelControlSize.Width - 35, 25, this._scaleFactor));
    }

    internal SizeParameters GetContentSizeParameters()
    {
      // Both dimensions are clamped at zero, so a 30x20 control yields a 0x0 content area instead
      // of negative sizes.
      int height = (int) Math.Max(this._viewModelControlSize.Height - 25.0, 0.0);
      return new SizeParameters((int) Math.Max(this._viewModelControlSize.Width - 35.0, 0.0), height, this._scaleFactor);
    }

    internal virtual BitmapSource CreateCompositeImage()
    {
      // The base class has no content, so DrawContent stores null unless a subclass overrides this
      // method.
      return (BitmapSource) null;
    }
  }
}
