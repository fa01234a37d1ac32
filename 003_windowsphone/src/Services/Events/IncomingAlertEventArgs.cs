/*
 * Event data that carries one incoming alert facade to IncomingAlert subscribers.
 */
using System;
using Cyvotra.Services.Interfaces;

namespace Cyvotra.Services.Events
{
  public class IncomingAlertEventArgs : EventArgs
  {
    public IAlertFacade Alert { get; set; }
  }
}
