/*
 * Wraps a library participant, casting its leave reason and its video and voice status to
 * application enums. It relays three property changes as events: video status, last leave reason
 * and voice status. The voice status event carries the conversation ID from SetConversationOid,
 * which stays 0 until that method is called. A video facade is fetched lazily, then disposed and
 * dropped when the participant's video becomes unavailable. Dispose detaches the participant
 * subscription.
 */
using System;
using ComSkyLib;
using Cyvotra.Common;
using Cyvotra.Services.Enums;
using Cyvotra.Services.Interfaces;

namespace Cyvotra.Services.Facades
{
  public sealed class ParticipantFacade : IParticipantFacade
  {
    readonly IDisposeGuard disposeGuard = new SynchronizedDisposeGuard("ParticipantFacade");
    readonly DelegatingDisposable delegatedDisposables = new DelegatingDisposable();

    /// <summary>
    /// Used only to tag ParticipantVoiceStatusEventArgs, and it defaults to 0 until
    /// SetConversationOid sets it.
    /// </summary>
    private uint conversationOid;

    /// <summary>
    /// Cached by the Video getter and cleared when video status turns VIDEO_NA, so the next access
    /// fetches a new one.
    /// </summary>
    private IVideoFacade video;

    private readonly Participant participant;

    public ParticipantFacade(Participant participant)
    {
      VerifyArgument.IsNotNull(participant, "participant");
      this.participant = participant;
      this.participant.PropertyChangeEvent += Participant_PropertyChangeEvent;
      // Stored so that Dispose can remove the handler added on the line above.
      delegatedDisposables.Add(() =>
      {
        this.participant.PropertyChangeEvent -= Participant_PropertyChangeEvent;
      });
    }

    public event EventHandler LastLeaveReasonChanged = (a, c) => { }; // NOTE: to make null possible in Firing event

    public event EventHandler VideoStatusChangedEvent = (a, c) => { }; // NOTE: to make null possible in Firing event

    public event EventHandler<ParticipantVoiceStatusEventArgs> ParticipantVoiceStatusChanged = (a, c) => { }; // NOTE: to make null possible in Firing event

    public string Identity
    {
      get
      {
        return participant.Identity.AsCheckedProperty();
      }
    }

    public LeaveReason LeaveReason
    {
      get
      {
        return (LeaveReason)participant.LastLeavereason;
      }
    }

    public ParticipantVideoStatus VideoStatus
    {
      get { return (ParticipantVideoStatus)participant.VideoStatus; }
    }

    public ParticipantVoiceStatus VoiceStatus
    {
      get { return (ParticipantVoiceStatus)participant.VoiceStatus; }
    }

    public void SetConversationOid(uint conversationOid)
    {
      this.conversationOid = conversationOid;
    }

    public void SetLiveIdentityToUse(string identity)
    {
      participant.SetLiveIdentityToUse(identity);
    }

    public IVideoFacade Video
    {
      get
      {
        if (video == null)
        {
          Video videoRef = new Video();

          // When GetVideo fails, null is returned and the next access retries.
          if (participant.GetVideo(ref videoRef))
          {
            video = new VideoFacade(videoRef);
          }
        }
        return video;
      }
    }

    public uint Oid { get { return participant.GetObjectID(); } }

    public override int GetHashCode()
    {
      return (int)participant.GetObjectID();
    }

    public void Dispose()
    {
      DebugHelper.TraceEnter();

      if (disposeGuard.CanDispose)
      {
        // Runs the stored unsubscribe action from the constructor.
        delegatedDisposables.Dispose();
      }
      DebugHelper.TraceExit();
    }

    void Participant_PropertyChangeEvent(ObjectInterface sender, ObjectInterface.OnPropertyChangeEventArgs e)
    {
      try
      {
        switch (e.propKey)
        {
          case PROPKEY.PARTICIPANT_VIDEO_STATUS:
            // The event fires before the cached video is dropped, so handlers reading Video at
            // this point still get the old instance.
            VideoStatusChangedEvent(this, new EventArgs());
            if (participant.VideoStatus == Participant.VIDEO_STATUS.VIDEO_NA
                && video != null)
            {
              // The field is typed as IVideoFacade, so disposal is done only if the instance
              // supports it.
              if (video is IDisposable)
              {
                ((IDisposable)video).Dispose();
              }

              video = null;
            }
            break;

          case PROPKEY.PARTICIPANT_LAST_LEAVEREASON:
            LastLeaveReasonChanged(this, EventArgs.Empty);
            break;

          case PROPKEY.PARTICIPANT_VOICE_STATUS:
            // Reads the voice status at event time and pairs it with the stored conversation ID.
            ParticipantVoiceStatusChanged(this, new ParticipantVoiceStatusEventArgs(conversationOid, (ParticipantVoiceStatus)participant.VoiceStatus));
            break;
        }
      }
      catch (Exception exp)
      {
        ExceptionLogger.Instance.LogExceptionInSkyLibEventHandler(exp);
        throw;
      }
    }
  }
}
