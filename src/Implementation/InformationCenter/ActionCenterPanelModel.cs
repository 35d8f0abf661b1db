/*
 * Base view model for an information-center panel: derived classes implement Validate, and callers
 * bracket their updates with BeginValidate and EndValidate, which report back to the owning
 * RobotInformationCenter. EndValidate raises at most one desktop alert per stretch of issues.
 * Status and error texts are mirrored into the center's CenterStatus, and the HasIssues setter
 * re-raises change notifications for every property that depends on it. PanelVisibility decides
 * both whether the panel is visible and whether alerts pop up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Imaging;
using Telbezo.Palplus.ActionCenter;
using Telbezo.Palplus.Base;
using Telbezo.Palplus.Integration.Driver.Controls;
using Telbezo.Palplus.Integration.Driver.Settings;
using Telbezo.Palplus.Resources;
using System.Waf.Applications;


namespace Telbezo.Palplus.Integration.Driver.Implementation.InformationCenter
{
  /// <summary>
  /// interface for a action/information center
  /// </summary>
  public abstract class ActionCenterPanelModel : ViewModelBase, IDisposable
  {
    internal readonly RobotInformationCenter Center;

    internal ActionCenterPanelModel(RobotInformationCenter center)
    {
      Center = center;
      // The command runs a full, non-quick Validate and is enabled only while _showValidateButton
      // is true.
      ValidateCommand = new DelegateCommand(() =>
      {
        Validate(false);
      }, () => _showValidateButton);
      _showValidateButton = true;
      _isVisible = true;
      _panelVisibility = InformationCenterPanelVisibility.AutoManaged;
    }

    internal PalPlusDriver Driver { get { return Center.Driver; } }
    public abstract void Validate(bool quickValidate);

    #region GUI properties



    bool _isVisible;

    /// <summary>
    /// AutoManaged always pops up, AutoManagedIfCriticalOrError pops up only when a pending message
    /// has Critical or Error severity, and any other setting never does.
    /// </summary>
    internal bool ShowPopUp
    {
      get
      {
        if (_panelVisibility == InformationCenterPanelVisibility.AutoManaged)
          return true;
        if (_panelVisibility == InformationCenterPanelVisibility.AutoManagedIfCriticalOrError)
          return ValidationMessages.Any(x => x.Severity == MessageSeverity.Critical || x.Severity == MessageSeverity.Error);
        //Never
        return false;
      }
    }

    public bool IsVisible
    {
      get { return _isVisible; }
      private set
      {
        if (value == _isVisible)
          return;
        _isVisible = value;
        OnPropertyChanged(() => IsVisible);
      }
    }

    Settings.InformationCenterPanelVisibility _panelVisibility;

    internal InformationCenterPanelVisibility PanelVisibility
    {
      get
      {
        return _panelVisibility;
      }
      set
      {
        if (value == _panelVisibility)
          return;
        _panelVisibility = value;
        // A change resets the once-only alert flag so an alert can show again under the new rule;
        // the panel is hidden only for Never.
        if (ShowPopUp)
        {
          _desktopAlertShown = false;
          ShowDesktopAlert();
        }

        IsVisible = _panelVisibility != InformationCenterPanelVisibility.Never;
        OnPropertyChanged(() => PanelVisibility);
      }
    }


    bool _showValidateButton;

    public bool ShowValidateButton
    {
      get => _showValidateButton;
      set
      {
        _showValidateButton = value;        
        OnPropertyChanged(() => ShowValidateButton);
        // After the new value is stored, the command is told through Center.Invoke to re-query
        // CanExecute.
        Center.Invoke(() => ValidateCommand.RaiseCanExecuteChanged());
        
      }
    }

    string _title;

    public string Title
    {
      get => _title;
      set
      {
        _title = value;
        OnPropertyChanged(() => Title);
      }
    }

    string _message;

    public string Message
    {
      get
      {
        // Without issues a fixed no-issues text replaces the stored one, so toggling HasIssues
        // alone changes what Message returns.
        if (!HasIssues)
          return ControlsResources.RobotInformationCenter_No_current_issues_reported;
        return _message;
      }
      set
      {
        _message = value;
        OnPropertyChanged(() => Message);
      }
    }
    string _alertMessage;
    public string AlertMessage
    {
      get
      {
        // Falls back to the raw _message field rather than the Message getter, so text can be
        // returned even while HasIssues is false.
        if (string.IsNullOrEmpty(_alertMessage))
        {
          return _message;
        }
        return _alertMessage;
      }
      set
      {
        _alertMessage = value;
        OnPropertyChanged(() => AlertMessage);
      }
    }

    string _errorMessage;

    public string ErrorMessage
    {
      get => _errorMessage;
      set
      {
        _errorMessage = value;
        OnPropertyChanged(() => ErrorMessage);
        // A non-empty error clears StatusMessage, whose setter sets CenterStatus to null; the next
        // line then overwrites it, so CenterStatus ends up holding the error.
        if (!string.IsNullOrEmpty(value))
        {
          StatusMessage = null;
        }
        Center.CenterStatus = value;
      }
    }

    string _statusMessage;

    public string StatusMessage
    {
      get => _statusMessage;
      set
      {
        _statusMessage = value;
        OnPropertyChanged(() => StatusMessage);
        Center.CenterStatus = value;
      }
    }

    public IEnumerable<IValidationMessage> ValidationMessages
    {
      get
      {
        // Pending messages are ordered by severity, then by message text.
        return Center.PendingMessagesModel.Messages.OrderBy(a => a.Severity)
          .ThenBy(a => a.Message);
      }
    }

    bool _hasIssues;

    public bool HasIssues
    {
      get { return _hasIssues; }
      set
      {
        _hasIssues = value;
        OnPropertyChanged(() => HasIssues);
        OnPropertyChanged(() => Message);
        OnPropertyChanged(() => ErrorMessage);
        OnPropertyChanged(() => StatusMessage);
        OnPropertyChanged(() => StatusIcon);
        OnPropertyChanged(() => ValidationMessages);
      }
    }

    public BitmapSource StatusIcon
    {
      get
      {
        if (HasIssues)
          return ResourcesWpfMapper.TerminalImages.GetBitmapSource("ErrorSmall");
        return ResourcesWpfMapper.TerminalImages.GetBitmapSource("StatusIconGreen");
      }
    }

    #endregion

    /// <summary>
    /// ErrorMessage is cleared last, which leaves CenterStatus null.
    /// </summary>
    internal void Clear()
    {
      _desktopAlertShown = false;
      HasIssues = false;
      Message = null;
      AlertMessage = null;
      StatusMessage = null;
      ErrorMessage = null;
    }

    public virtual void BeginValidate()
    {
      ErrorMessage = null;
    }

    /// <summary>
    /// Notifies the center first, then alerts once while issues persist; a validation that ends
    /// with no issues resets the flag, so the next issue alerts again.
    /// </summary>
    public void EndValidate()
    {
      Center.ValidateDone();
      if (HasIssues)
        ShowDesktopAlert();
      if (!HasIssues)
        _desktopAlertShown = false;
    }

    bool _desktopAlertShown;

    /// <summary>
    /// The flag keeps repeated EndValidate calls during ongoing issues to a single notification.
    /// </summary>
    internal void ShowDesktopAlert()
    {
      if (_desktopAlertShown)
        return;
      Center.ShowDesktopNotification(this);
      _desktopAlertShown = true;
    }

    public System.Waf.Applications.DelegateCommand ValidateCommand { get; private set; }

    /// <summary>
    /// The property is set to null after disposal, so the null-conditional call lets a second
    /// Dispose pass without error.
    /// </summary>
    public virtual void Dispose()
    {
      ValidateCommand?.Dispose();
      ValidateCommand = null;
    }
  }
}
