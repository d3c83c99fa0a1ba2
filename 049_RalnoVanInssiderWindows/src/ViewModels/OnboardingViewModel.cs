/*
 * Runs a fixed four-step onboarding tour and exposes the current step's header, description, arrow
 * direction and counters as change-notifying properties for binding. The next-step command moves
 * through the steps. Steps 1, 2 and 4 also publish events that start a scan or switch the view, so
 * the screen matches the text. Each step number is published on OnboardingRequestedEvent, and the
 * class subscribes to that same event, so a step requested elsewhere moves the tour too. Step 0
 * means the tour is closed; going past the last step closes it and publishes help, scan-all and
 * networks-view events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFiAnalytics.Interfaces;
using Microsoft.Practices.Prism.ViewModel;

namespace RalnoVan.Inssider.Windows.ViewModels
{
  [Export]
  public class OnboardingViewModel : NotificationObject
  {
    #region Fields

    private readonly IEventAggregator eventAggregator;
    private readonly INetworkAnalysisService networkAnalysisService;
    private readonly IWiFiCollections wiFiCollections;

    private string onboardingHeader;
    private string onboardingDescription;

    /// <summary>
    /// 0 while the tour is closed, otherwise a key of onboardingSteps from 1 to the total.
    /// </summary>
    private int onboardingStepNumber;
    private int onboardingTotalSteps;

    /// <summary>
    /// Keyed by step number 1 to 4, so GoToStep can index it directly with the step number.
    /// </summary>
    private Dictionary<int, OnboardingStep> onboardingSteps;

    /// <summary>
    /// After any GoToStep call, upArrowFlag and downArrowFlag are opposites.
    /// </summary>
    private bool upArrowFlag;
    private bool downArrowFlag;

    private DelegateCommand closeCommand;
    private DelegateCommand nextStepCommand;

    #endregion
    #region Properties

    public string ItsOnboardingHeader
    {
      get
      {
        return onboardingHeader;
      }
      set
      {
        // Returning early on an unchanged value avoids a redundant PropertyChanged; the other
        // setters use the same guard.
        if (value == onboardingHeader) return;
        onboardingHeader = value;
        RaisePropertyChanged(() => ItsOnboardingHeader);
      }
    }

    public string ItsOnboardingDescription
    {
      get
      {
        return onboardingDescription;
      }
      set
      {
        if (value == onboardingDescription) return;
        onboardingDescription = value;
        RaisePropertyChanged(() => ItsOnboardingDescription);
      }
    }

    public int ItsOnboardingStepNumber
    {
      get
      {
        return onboardingStepNumber;
      }
      set
      {
        if (value == onboardingStepNumber) return;
        onboardingStepNumber = value;
        RaisePropertyChanged(() => ItsOnboardingStepNumber);
      }
    }

    public int ItsOnboardingTotalSteps
    {
      get
      {
        return onboardingTotalSteps;
      }
      set
      {
        if (value == onboardingTotalSteps) return;
        onboardingTotalSteps = value;
        RaisePropertyChanged(() => ItsOnboardingTotalSteps);
      }
    }

    public bool ItsUpArrowFlag
    {
      get
      {
        return upArrowFlag;
      }
      set
      {
        if (value == upArrowFlag) return;
        upArrowFlag = value;
        RaisePropertyChanged(() => ItsUpArrowFlag);
      }
    }

    public bool ItsDownArrowFlag
    {
      get
      {
        return downArrowFlag;
      }
      set
      {
        if (value == downArrowFlag) return;
        downArrowFlag = value;
        RaisePropertyChanged(() => ItsDownArrowFlag);
      }
    }

    public DelegateCommand ItsCloseCommand
    {
      get
      {
        return closeCommand;
      }
      private set
      {
        closeCommand = value;
      }
    }

    public DelegateCommand ItsNextStepCommand
    {
      get
      {
        return nextStepCommand;
      }
      private set
      {
        nextStepCommand = value;
      }
    }

    #endregion
    #region Constructors
    [ImportingConstructor]
    public OnboardingViewModel(IEventAggregator eventAggregator,
                               INetworkAnalysisService networkAnalysisService,
                               IWiFiCollections wiFiCollections)
    {
      this.eventAggregator = eventAggregator;
      this.networkAnalysisService = networkAnalysisService;
      this.wiFiCollections = wiFiCollections;
      // Steps and commands are built before subscribing, so an incoming request never finds
      // onboardingSteps null.
      this.InitializeOnboarding();
      this.SubscribeToEvents();
    }
    #endregion
    #region Private Methods

    private void InitializeOnboarding()
    {
      ItsCloseCommand = new DelegateCommand(this.CloseOnboarding);
      ItsNextStepCommand = new DelegateCommand(this.GoToNextStep);
      // The field is already 0, so this raises no notification; starting at 0 makes the first Next
      // go to step 1.
      ItsOnboardingStepNumber = 0;
      onboardingSteps = new Dictionary<int, OnboardingStep>
      {
        {1, new OnboardingStep(1, true, "Networks View", "This is an overview your wireless network environment, where you can see the current state of your connected network and neighboring networks. The yellow star designates YOUR network.")},
        {2, new OnboardingStep(2, true, "Network Details", "In NetworksView click on the binocular icon next to any network on the list to drill down into its Network Details.")},
        {3, new OnboardingStep(3, false, "Networks Graphs", "These graphs are the visual representation of the table above, so you can see what happens in your environment at a glance. Each \"ziggurat\" represents a network, its signal strength and its channel.")},
        {4, new OnboardingStep(4, true, "Channels View", "A list of channels and their properties. Based on this table, you can choose the lowest utilization channel for your network.")}
      };
      // Before any step is shown the up arrow is set and the down arrow keeps its default false.
      ItsUpArrowFlag = true;
      // Derived from the dictionary, so the total is 4 and stays in step with the entries.
      ItsOnboardingTotalSteps = onboardingSteps.Count;
    }

    private void SubscribeToEvents()
    {
      eventAggregator.GetEvent<OnboardingRequestedEvent>().Subscribe(this.OnOnboardingRequested);
    }

    private void OnOnboardingRequested(int stepNumber)
    {
      int stepNumberLocal = ItsOnboardingStepNumber;
      // Equal numbers are ignored, which also swallows this class's own publishes echoed back.
      // Requests are ignored once the current step reaches the total. Example: on step 2 a request
      // for 3 moves there, but on step 4 every request is dropped.
      if (stepNumberLocal != stepNumber && ItsOnboardingStepNumber < ItsOnboardingTotalSteps)
      {
        GoToStep(stepNumber);
      }
    }

    private void GoToNextStep()
    {
      // Example: on step 4, nextStep is 5, which exceeds 4, so the tour closes instead.
      int nextStep = ItsOnboardingStepNumber + 1;
      if (nextStep <= ItsOnboardingTotalSteps)
      {
        GoToStep(nextStep);
        // Publishing lets other subscribers follow the tour; this class's own handler receives the
        // same number and ignores it.
        eventAggregator.GetEvent<OnboardingRequestedEvent>().Publish(ItsOnboardingStepNumber);
        return;
      }

      // The step resets to 0 and is published before help, a full scan and the networks view are
      // requested.
      CloseOnboarding();
      eventAggregator.GetEvent<ShowHelpRequestedEvent>().Publish(true);
      eventAggregator.GetEvent<StateChangeRequestScanAllNetworksEvent>().Publish(EventArgs.Empty);
      eventAggregator.GetEvent<ViewTypeSelectedEvent>().Publish(ViewType.NetworksView);
    }

    private void GoToStep(int targetStepNumber)
    {
      // Numbers past the last step leave all state unchanged.
      if (targetStepNumber > onboardingSteps.Count)
      {
        return;
      }

      // This is set first because the switch below reads the stored number, not the argument.
      ItsOnboardingStepNumber = targetStepNumber;

      OnboardingStep step = onboardingSteps[targetStepNumber];
      ItsOnboardingHeader = step.ItsHeader;
      ItsOnboardingDescription = step.ItsDescription;
      ItsUpArrowFlag = step.ItsUpArrowFlag;
      // Of the four entries, only step 3 has its up flag false, so it is the only step showing the
      // down arrow.
      ItsDownArrowFlag = !ItsUpArrowFlag;

      // Step 3 has no case, so it publishes nothing and leaves whatever view step 2 left in place.
      switch (ItsOnboardingStepNumber)
      {
        case 1:
          eventAggregator.GetEvent<StateChangeRequestScanAllNetworksEvent>().Publish(EventArgs.Empty);
          eventAggregator.GetEvent<ViewTypeSelectedEvent>().Publish(ViewType.NetworksView);
          break;
        case 2:
          // The starred network is scanned if one exists; otherwise the first ESSID entry is used,
          // and an empty collection publishes nothing.
          if (this.networkAnalysisService.ItsStarredNetwork != null)
          {
            eventAggregator.GetEvent<StateChangeRequestScanNetworkEvent>().Publish(networkAnalysisService.ItsStarredNetwork);
            break;
          }
          else if (!wiFiCollections.ItsEssidCollection.Any())
          {
            break;
          }

          // The collection is known to be non-empty here; its entries expose Value, and a null
          // Value skips the publish.
          var firstNetwork = wiFiCollections.ItsEssidCollection.FirstOrDefault();
          var firstNetworkDetails = firstNetwork.Value;
          if (firstNetworkDetails != null)
          {
            eventAggregator.GetEvent<StateChangeRequestScanNetworkEvent>().Publish(firstNetworkDetails);
          }
          break;
        case 4:
          eventAggregator.GetEvent<ViewTypeSelectedEvent>().Publish(ViewType.ChannelsView);
          break;
      }
    }

    private void CloseOnboarding()
    {
      // A step of 0 marks the tour closed, and publishing it tells other subscribers that the tour
      // ended.
      ItsOnboardingStepNumber = 0;
      eventAggregator.GetEvent<OnboardingRequestedEvent>().Publish(ItsOnboardingStepNumber);
    }

    #endregion
    #region Sub Classes
    /// <summary>
    /// Immutable data for one tour step; GoToStep reads only the header, description and arrow
    /// flag, not the stored number.
    /// </summary>
    internal class OnboardingStep
    {
      #region Constructor
      private readonly int stepNumber;
      internal int ItsStepNumber
      {
        get
        {
          return stepNumber;
        }
      }

      private readonly string header;
      internal string ItsHeader
      {
        get
        {
          return header;
        }
      }

      private readonly string description;
      internal string ItsDescription
      {
        get
        {
          return description;
        }
      }

      private readonly bool upArrowFlag;
      internal bool ItsUpArrowFlag
      {
        get
        {
          return upArrowFlag;
        }
      }

      /// <summary>
      /// isUp comes second in the parameter list, as in the dictionary entries, though it is stored
      /// after the texts.
      /// </summary>
      internal OnboardingStep(int stepNumber, bool isUp, string header, string description)
      {
        this.stepNumber = stepNumber;
        this.header = header;
        this.description = description;
        this.upArrowFlag = isUp;
      }
      #endregion
      
    }
    #endregion
  }
}
