/*
 * Wraps a library message so callers get its data as application types: timestamps converted from
 * Unix time, status and type fields cast to application enums, and text fields passed through
 * AsCheckedProperty. The constructor subscribes to the message's property changes and stores a
 * matching unsubscribe action in delegatedDisposables. Changes to sending status or body XML are
 * re-raised as SendingStatusChanged and Edited. A voicemail facade is built lazily and cached, and
 * Dispose releases it together with the subscription.
 */
using System;
using Cyvotra.Common;
using ComSkyLib;
using Cyvotra.Services.Interfaces;

namespace Cyvotra.Services.Facades
{
  using MessageSendingStatus = Cyvotra.Services.Interfaces.MessageSendingStatus;

  public sealed class MessageFacade : IMessageFacade
  {
    /// <summary>
    /// Dispose runs its cleanup only when this guard reports CanDispose.
    /// </summary>
    readonly IDisposeGuard disposeGuard = new SynchronizedDisposeGuard("MessageFacade");
    /// <summary>
    /// Holds the unsubscribe action registered in InitializeEventHandlers, and disposing it
    /// detaches this facade from the message.
    /// </summary>
    readonly DelegatingDisposable delegatedDisposables = new DelegatingDisposable();
    private readonly Message message;
    readonly IConversationFacade conversation;

    /// <summary>
    /// Filled on first successful access to Voicemail, then reused, and disposed by Dispose.
    /// </summary>
    private VoicemailFacade voicemailFacade;

    public MessageFacade(Message message, IConversationFacade conversation)
    {
      VerifyArgument.IsNotNull(message, "message");
      VerifyArgument.IsNotNull(conversation, "conversation");

      this.message = message;
      this.conversation = conversation;
      InitializeEventHandlers();
    }

    public event EventHandler SendingStatusChanged = (a, c) => { }; // NOTE: to make null possible in Firing event

    public event EventHandler Edited = (a, c) => { }; // NOTE: to make null possible in Firing event

    public uint Oid { get { return message.GetObjectID(); } }

    public string TextAsXml { get { return message.BodyXml.AsCheckedProperty(); } }

    public string AuthorID { get { return message.Author.AsCheckedProperty(); } }

    public string AuthorDisplayName { get { return message.AuthorDisplayname.AsCheckedProperty(); } }

    /// <summary>
    /// message.Timestamp holds Unix time, which DateTimeHelper converts to a DateTime.
    /// </summary>
    public DateTime Timestamp { get { return DateTimeHelper.UnixTimestampToDateTime(message.Timestamp); } }

    public DateTime EditTimestamp { get { return DateTimeHelper.UnixTimestampToDateTime(message.EditTimestamp); } }

    public MessageType Type { get { return (MessageType)message.Type; } }

    public MessageSendingStatus SendingStatus { get { return (MessageSendingStatus)message.SendingStatus; } }

    /// <summary>
    /// Only the CONSUMED status counts as read, and every other consumption status reports false.
    /// </summary>
    public bool Read { get { return message.ConsumptionStatus == Message.CONSUMPTION_STATUS.CONSUMED; } }

    public IConversationFacade Conversation { get { return conversation; } }

    public override int GetHashCode()
    {
      // The uint object ID is cast to int, which wraps under the default unchecked context, so
      // 4294967295 hashes to -1.
      return (int)(message.GetObjectID());
    }

    public string[] Identities
    {
      get
      {
        // Splits on single spaces, so "a b" gives two entries, while "a  b" gives three, the
        // middle one empty.
        return message.Identities.Split(' ');
      }
    }

    public LeaveReason LeaveReason
    {
      get
      {
        return (LeaveReason)message.LeaveReason;
      }
    }

    public uint Parameter
    {
      get
      {
        return message.ParamValue;
      }
    }

    public uint Key
    {
      get
      {
        return message.ParamKey;
      }
    }

    public IVoicemailFacade Voicemail
    {
      get
      {
        // Only VoicemailPosted messages get a facade, and other types return null. If
        // GetVoiceMessage fails, the field stays null and the next access tries again.
        if (voicemailFacade == null && Type == Services.MessageType.VoicemailPosted)
        {
          Voicemail voicemailRef = new Voicemail();

          if (message.GetVoiceMessage(ref voicemailRef) && voicemailRef != null)
          {
            voicemailFacade = new VoicemailFacade(voicemailRef);
          }
        }

        return voicemailFacade;
      }
    }

    public void Dispose()
    {
      DebugHelper.TraceEnter();

      if (disposeGuard.CanDispose)
      {
        if (voicemailFacade != null)
        {
          voicemailFacade.Dispose();
        }

        // Runs the unsubscribe action, so the message stops calling PropertyChangeEvent on a
        // disposed facade.
        delegatedDisposables.Dispose();
      }
      DebugHelper.TraceExit();
    }

    private void InitializeEventHandlers()
    {
      this.message.PropertyChangeEvent += PropertyChangeEvent;
      // Stored so that Dispose can undo the subscription made on the previous line.
      this.delegatedDisposables.Add(() =>
      {
        this.message.PropertyChangeEvent -= this.PropertyChangeEvent;
      });
    }

    private void PropertyChangeEvent(ObjectInterface sender, ObjectInterface.OnPropertyChangeEventArgs e)
    {
      try
      {
        // Only these two property keys are relayed, and changes to any other property are ignored.
        if (e.propKey == PROPKEY.MESSAGE_SENDING_STATUS)
        {
          this.SendingStatusChanged(this, EventArgs.Empty);
        }
        else if (e.propKey == PROPKEY.MESSAGE_BODY_XML)
        {
          Edited(this, new EventArgs());
        }
      }
      catch (Exception exp)
      {
        ExceptionLogger.Instance.LogExceptionInSkyLibEventHandler(exp);
        // Logs and then rethrows, so the failure still reaches whoever raised the library event.
        throw;
      }
    }
  }
}
