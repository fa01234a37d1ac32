/*
 * Inert IVideoFacade: Start, Stop and SetVideoSource do nothing, ParticipantIdentity returns a
 * fixed string and ignores writes, and VideoAlreadyStopped is always true.
 */
using System;
using ComSkyLib;
using Cyvotra.Services.Enums;

namespace Cyvotra.Services.Facades
{
  public class NullVideoFacade : IVideoFacade
  {
    /// <summary>
    /// Subscribers are stored but the event is never raised here.
    /// </summary>
    private event EventHandler videoStatusChanged;

    public VideoStatus VideoStatus { get; set; }

    public string ParticipantIdentity
    {
      get
      {
        return "Test";
      }
      
      set { }
    }

    public bool VideoAlreadyStopped
    {
      get { return true; }
    }

    public event EventHandler VideoStatusChangedEvent
    {
      add { this.videoStatusChanged += value; }
      remove { this.videoStatusChanged -= value; }
    }
    
    public void Start()
    {
    }

    public void Stop()
    {
    }

    public void SetVideoSource()
    {
    }
  }
}
