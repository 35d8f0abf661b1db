/*
 * Panel model for configuration validation: Validate asks the driver's configuration service to
 * validate on a thread-pool task, and the results arrive separately through SetValidationResult.
 * That method replaces the Messages collection on the center's dispatcher and builds a short
 * summary and a full alert text for the desktop notification. HasIssues is true only when at least
 * one message arrived.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using Telbezo.Palplus.Integration.Driver.Implementation.InformationCenter.WPF;
using System.Threading.Tasks;
using Telbezo.Palplus.Resources;

namespace Telbezo.Palplus.Integration.Driver.Implementation.InformationCenter
{
    public class PendingMessagesCenterPanelModel : ActionCenterPanelModel
    {
        private readonly ObservableCollection<IValidationMessage> _messages = new ObservableCollection<IValidationMessage>();
        public ObservableCollection<IValidationMessage> Messages { get { return _messages; } }

        internal PendingMessagesCenterPanelModel(RobotInformationCenter center)
            : base(center)
        {
            Title = ControlsResources.RobotInformationCenter_ConfigurationValidation_Title;
        }

        public override void Validate(bool quickValidate)
        {
            if (!Driver.IsConnected)
            {
                // Not connected
                ErrorMessage = ControlsResources.RobotInformationCenter_NotConnected;
                return;
            }
            ErrorMessage = null;

            StatusMessage = ControlsResources.RobotInformationCenter_ValidateConfiguration;

            Task.Factory.StartNew(() =>
            {
                try
                {
                    
                    // A quick validation passes false here, so only a full run, such as the one
                    // Connect starts, requests the deeper validation.
                    Driver.Services.GetConfigurationService().ValidateConfiguration(!quickValidate);
                    StatusMessage = null;
                }
                catch (Exception ex)
                {
                    ErrorMessage = ex.Message;
                }
            });
        }

        public void SetValidationResult(IEnumerable<IValidationMessage> result)
        {
            BeginValidate();
            // The result sequence is enumerated later on the dispatcher thread, so the caller must
            // leave it unchanged until then.
            Center.BeginInvoke(() =>
            {
                _messages.Clear();
                foreach (var validationMessage in result)
                {
                    _messages.Add(validationMessage);
                }
                HasIssues = _messages.Any();
                var sb = new StringBuilder();
                if (HasIssues)
                {
                    // Message keeps only the count line; for two messages it holds the issues
                    // format filled with 2, while AlertMessage adds a dashed separator and both
                    // message texts, one per line. With no messages neither text is set here.
                    sb.AppendFormat(ControlsResources.RobotInformationCenter_ConfigurationIssues, _messages.Count);
                    Message = sb.ToString();
                    sb.AppendLine();
                    sb.AppendLine("-----------------------------------------------------------");
                    foreach (var message in _messages)
                    {
                        sb.AppendLine(message.Message);
                    }
                    AlertMessage = sb.ToString();
                }
                EndValidate();
            });
        }
    }
}
