using Microsoft.Phone.Shell;
using System.Windows;

namespace Cyvotra.ViewModels
{
    /// <summary>
    /// Due to low priority bugs which can not be fixed in a reasonable way, we decided to handle navigation, calls events this way. A call in progress but not yet interacted
    /// with, moves the application to CallFlowState.InCallAndLeftContext. When the user touches application bar button and we have CallFlowState.InCallAndLeftContext, we move
    /// the application to "None" state, because the call can potentially end while we are moving to another context.
    /// </summary>
    public enum CallFlowState
    {
        /// <summary>
        /// The rest of the application should be ignoring any call Audio/Video property change event if the CallFlowState is None. Indicating that the application does not know
        /// yet in which context the call is happening or that there is no call happening.
        /// </summary>
        None,
        /// <summary>
        /// We have set a property on a call based on the context in which the code is run, now we are paused, so we should be resuming when this state is active.
        /// </summary>
        NavigatedTo,

        /// <summary>
        /// We have set a property on a call based on the Screen Lock, we are also in power save state, hence any user interaction is skipped, resulting into the call
        /// differing from the user state completely.
        /// On navigation back from called or being completely in the call context, AudioState or VideoState should be checked.
        /// </summary>
        CurrentUser,

        /// <summary>
        /// A call is in progress, we are not explicitly watching it, since it was started/received while we are in another context, the application checks if it has been in this
        /// state when it is navigating to the call context and acts appropriately. This is because: 
        /// 1. Call contexts have no page transition each is actually a different page. We start with audio call in portrait, enable video and leave the page, this state tells us, 
        ///    that when we come back the ApplicationBar items should be hidden and be in landscape.
        /// 2. Since CallContext page is probably already popped (but exists in backstack) it only responds to one obscured/unobscured event after the app has been resumed, perfectly
        ///    this event would be triggered when the user goes to the CallContext. However sometimes in some devices the OnBackKeyPress is called first, this means the event is 
        ///    triggered expecting the CallContext to set the conversation state based in the CallFlowState but since the server has not sent call state changes yet, RecentList and 
        ///    RecentListWithVideoPreview cannot reset Preview/ApplicationBar state. Main problems are:
        ///    1. When guy hits back in Conversation, moves to RecentList, the RecentList does not show Preview or ApplicationBar. Restart the app and check it yourself!
        /// </summary>
        InCallAndLeftContext
    };
}
