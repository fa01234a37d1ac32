namespace Cyvotra.ViewModels
{
    using Cyvotra.Common;
    using Cyvotra.Services.Interfaces;

    /// <summary>
    /// Sets the topic of a group conversation: its name as every participant sees it.
    /// </summary>
    public class SetTopicViewModel : ViewModelBase
    {
        private readonly uint conversationOid;
        private readonly IMessagesService messagesService;

        /// <summary>
        /// Initializes a new instance of the <see cref="SetTopicViewModel"/> class.
        /// </summary>
        /// <param name="conversationOid">The group conversation's id.</param>
        /// <param name="messagesService">The messages service.</param>
        public SetTopicViewModel(uint conversationOid, IMessagesService messagesService)
        {
            VerifyArgument.IsNotNull(messagesService, "messagesService");

            this.conversationOid = conversationOid;
            this.messagesService = messagesService;
        }

        /// <summary>
        /// Sets the topic of the conversation.
        /// </summary>
        /// <param name="topic">The new topic.</param>
        public void SetTopic(string topic)
        {
            this.messagesService.SetTopic(this.conversationOid, topic == null ? string.Empty : topic.Trim());
        }
    }
}
