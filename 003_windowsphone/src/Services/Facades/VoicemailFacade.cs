/*
 * Wraps a library voicemail, exposing its duration and playback controls. ProgressChanged is
 * raised on every property change of the voicemail, whatever the key. The constructor subscribes
 * directly, and Dispose unsubscribes directly.
 */
using System;
using Cyvotra.Common;
using ComSkyLib;
using Cyvotra.Services.Interfaces;

namespace Cyvotra.Services.Facades
{
  public sealed class VoicemailFacade : IVoicemailFacade
  {
    private Voicemail voicemail;

    readonly IDisposeGuard disposeGuard = new SynchronizedDisposeGuard("VoicemailFacade");
    readonly DelegatingDisposable delegatedDisposables = new DelegatingDisposable();

    public VoicemailFacade(Voicemail voicemail)
    {
      VerifyArgument.IsNotNull(voicemail);

      this.voicemail = voicemail;
      this.voicemail.PropertyChangeEvent += VoicemailPropertyChangeEvent;
    }

    public TimeSpan Duration
    {
      get
      {
        // Duration is read as seconds, so 75 gives 1 minute 15 seconds.
        return TimeSpan.FromSeconds(voicemail.Duration);
      }
    }

    public bool StartPlayback()
    {
      // Passes back the library's success result unchanged.
      return voicemail.StartPlayback();
    }

    public bool StopPlayback()
    {
      return voicemail.StopPlayback();
    }

		public void Dispose()
    {
      DebugHelper.TraceEnter();
      
      if (disposeGuard.CanDispose)
      {
        // Removes the handler attached in the constructor before the guard's first pass ends.
        this.voicemail.PropertyChangeEvent -= VoicemailPropertyChangeEvent;
        delegatedDisposables.Dispose();
      }
      DebugHelper.TraceExit();
    }

    private void VoicemailPropertyChangeEvent(ObjectInterface sender, ObjectInterface.OnPropertyChangeEventArgs e)
		{
      try
      {
        // ProgressChanged has no empty default handler, so it is checked for null before firing.
        if (this.ProgressChanged != null)
        {
          this.ProgressChanged(this, EventArgs.Empty);
        }
      }
      catch (Exception exp)
      {
        ExceptionLogger.Instance.LogExceptionInSkyLibEventHandler(exp);
        throw;
      }
    }

    public event EventHandler ProgressChanged;
  }
}
