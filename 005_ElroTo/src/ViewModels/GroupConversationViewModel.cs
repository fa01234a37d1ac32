/*
 * Presents one group conversation to the page: it holds the conversation id, the messages service
 * and two child view models for chat and participants. The full constructor subscribes to
 * display-name changes for this conversation. OnDisplayNameChangedAction moves each change onto
 * the UI thread and pushes it into GroupName and LowercaseGroupName. Both properties otherwise
 * load the name from the service the first time they are read. Dispose ends that subscription and
 * disposes the participants view model, and Leave and OrientationChanged pass user actions on to
 * the service and the chat view model.
 */
namespace Cyvotra.ViewModels
{
    using System;
    using System.Globalization;
    using System.Windows.Controls;
    using Microsoft.Phone.Controls;
    using Cyvotra.Services.Interfaces;
    using Cyvotra.Common;
    using Microsoft.Phone.Reactive;
    using Cyvotra.Resources;

public sealed class GroupConversationViewModel : ViewModelBase, IDisposable
	{
    /// <summary>
    /// The guard decides whether Dispose goes ahead with releasing the composite.
    /// </summary>
    private readonly IDisposeGuard disposeGuard = new SynchronizedDisposeGuard("GroupConversationViewModel");
    /// <summary>
    /// Holds the display-name subscription and the participants view model, so a single Dispose of
    /// this composite releases both.
    /// </summary>
    private readonly CompositeDisposable disposables = new CompositeDisposable();
    private GroupConversationChatViewModel messagesViewModel;
    private GroupConversationParticipantsViewModel participantsViewModel;
    private uint conversationId;
    private IMessagesService messagesService;

        #region Constructors

/// <summary>
/// Initializes a new instance of the GroupConversationViewModel class. Designer only.
/// </summary>
public GroupConversationViewModel()
{
    // Designer-only path: every field stays null, so members that use the service or child view
    // models must not be used on such an instance.
    Verify.IsInDesignTool();
}

/// <summary>
/// Initializes a new instance of the GroupConversationViewModel class.
/// </summary>
public GroupConversationViewModel(uint conversationId, IMessagesService messagesService, GroupConversationChatViewModel messagesViewModel, GroupConversationParticipantsViewModel participantsViewModel)
{
    VerifyArgument.IsNotNull(messagesService);
    VerifyArgument.IsNotNull(messagesViewModel);
    VerifyArgument.IsNotNull(participantsViewModel);

    this.conversationId = conversationId;
    this.messagesService = messagesService;
    this.messagesViewModel = messagesViewModel;
    this.participantsViewModel = participantsViewModel;

    // The returned subscription is kept so Dispose can stop OnDisplayNameChangedAction from firing
    // after the page is gone.
    this.disposables.Add(this.messagesService.GetConversationDisplayNameChangedAsync(this.conversationId, this.OnDisplayNameChangedAction));
    // The participants view model is owned here and disposed with this instance; the chat view
    // model is not added, so its lifetime is handled elsewhere.
    this.disposables.Add(this.participantsViewModel);
}

#endregion

#region Properties

public uint ConversationOid
{
    get
    {
        return this.conversationId;
    }
}

private string groupName;
public string GroupName
{
    get
    {
        // The name is fetched from the service only while the cached field is null; once a string,
        // even an empty one, is stored, later reads skip the service.
        if (this.groupName == null)
        {
            this.groupName = this.messagesService.GetConversationDisplayName(this.conversationId);
        }

        if (string.IsNullOrEmpty(this.groupName))
        {
            // An empty name shows the localized placeholder, but the field keeps the empty string,
            // so the placeholder is never cached as the real name.
            return LocalizedStrings.EmptyGroup;
        }

        return this.groupName;
    }

    // Only OnDisplayNameChangedAction writes this, and it raises a change only when the value
    // differs.
    private set
    {
        if (this.groupName != value)
        {
            this.groupName = value;
            this.NotifyPropertyChanged("GroupName");
        }
    }
}

private string lowercaseGroupName;
public string LowercaseGroupName
{
    get
    {
        if (this.lowercaseGroupName == null)
        {
            // Same lazy load as GroupName, lowercased with the current UI culture so it matches
            // the culture used by OnDisplayNameChangedAction.
            this.lowercaseGroupName = this.messagesService.GetConversationDisplayName(this.conversationId).ToLower(CultureInfo.CurrentUICulture);
        }

        if (string.IsNullOrEmpty(this.lowercaseGroupName))
        {
            return LocalizedStrings.EmptyGroup.ToLower(CultureInfo.CurrentUICulture);
        }

        return this.lowercaseGroupName;
    }

    private set
    {
        if (this.lowercaseGroupName != value)
        {
            this.lowercaseGroupName = value;
            this.NotifyPropertyChanged("LowercaseGroupName");
        }
    }
}

public GroupConversationChatViewModel MessagesViewModel
{
    get
    {
        return this.messagesViewModel;
    }
}

public GroupConversationParticipantsViewModel ParticipantsViewModel
{
    get
    {
        return this.participantsViewModel;
    }
}

private int notificationContent;
public int NotificationContent
{
    get
    {
        return this.notificationContent;
    }

    set
    {
        // A change is raised on every assignment, even when the new count equals the old one.
        this.notificationContent = value;
        this.NotifyPropertyChanged("NotificationContent");
    }
}

#endregion

    public void Dispose()
    {
        if (this.disposeGuard.CanDispose)
        {
            this.disposables.Dispose();
        }
    }

    public void Leave()
    {
        this.messagesService.LeaveConversation(this.ConversationOid);
    }

	    public void OrientationChanged(PageOrientation orientation)
        {
            // The chat view model is null only after the designer constructor.
            if (this.messagesViewModel != null)
            {
                // Landscape, LandscapeLeft and LandscapeRight all count as landscape; every
                // portrait value sets false.
                this.messagesViewModel.IsLandscape = orientation == PageOrientation.Landscape || orientation == PageOrientation.LandscapeLeft || orientation == PageOrientation.LandscapeRight;
            }
        }

	    private void OnDisplayNameChangedAction(uint conversationId, string text)
        {
            // Service callbacks may arrive off the UI thread, so the bound properties are updated
            // through the dispatcher. A null name becomes empty, which GroupName then shows as the
            // placeholder.
            DispatcherHelper.InvokeOnUiThread(() =>
            {
                this.GroupName = text ?? string.Empty;
                this.LowercaseGroupName = (text ?? string.Empty).ToLower(CultureInfo.CurrentUICulture);
            });
        }
	}
}
