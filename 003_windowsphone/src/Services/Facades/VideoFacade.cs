/*
 * Wraps a library video object with start, stop and source-selection calls, plus a relay of its
 * status changes. Start and Stop keep two local flags so that a repeated call does nothing until
 * the opposite call is made. A VIDEO_STATUS property change is re-raised as
 * VideoStatusChangedEvent, and Dispose detaches that subscription.
 */
using System;
using ComSkyLib;
using Cyvotra.Common;
using Cyvotra.Services.Enums;

namespace Cyvotra.Services.Facades
{
  public sealed class VideoFacade : IVideoFacade
  {
    readonly Video video;

    /// <summary>
    /// Both flags start false, so a Stop made before any Start still reaches video.Stop.
    /// </summary>
    private bool isVideoStopped;

    private bool isVideoStarted;

    readonly IDisposeGuard disposeGuard = new SynchronizedDisposeGuard("VideoFacade");
    readonly DelegatingDisposable delegatedDisposables = new DelegatingDisposable();

    public VideoFacade(Video video)
    {
      this.video = video;
      video.PropertyChangeEvent += Video_PropertyChangeEvent;
      delegatedDisposables.Add(() =>
      {
        video.PropertyChangeEvent -= Video_PropertyChangeEvent;
      });
    }

    public event EventHandler VideoStatusChangedEvent = (a, c) => { }; // NOTE: to make null possible in Firing event

    public VideoStatus VideoStatus
    {
      get { return (VideoStatus)video.Status; }
    }

    public string ParticipantIdentity { get; set; }

    public void Start()
    {
      // A second Start is ignored, but after Stop the flag is cleared and Start calls the library
      // again.
      if (!isVideoStarted)
      {
        video.Start();
        isVideoStarted = true;
        isVideoStopped = false;
      }
    }

    public void Stop()
    {
      // Mirrors Start: a repeated Stop is skipped until Start has run.
      if (!isVideoStopped)
      {
        video.Stop();
        isVideoStopped = true;
        isVideoStarted = false;
      }
    }

    public void SetVideoSource()
    {
      // The source is selected only while the video is not already rendering.
      if (video.Status != Video.STATUS.RENDERING)
      {
        video.SelectVideoSource(Video.MEDIATYPE.MEDIA_VIDEO, "Mango Cameras", "mango_cameras", false);
      }
    }

    public override int GetHashCode()
    {
      return (int)video.GetObjectID();
    }

    public void Dispose()
    {
      DebugHelper.TraceEnter();

      if (disposeGuard.CanDispose)
      {
        delegatedDisposables.Dispose();
      }
      DebugHelper.TraceExit();
    }

    void Video_PropertyChangeEvent(ObjectInterface sender, ObjectInterface.OnPropertyChangeEventArgs e)
    {
      try
      {
        switch (e.propKey)
        {
          case PROPKEY.VIDEO_STATUS:
            // Only VIDEO_STATUS is relayed, and other property keys fall through the switch
            // without action.
            VideoStatusChangedEvent(this, new EventArgs());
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
