/*
 * Name and time of one contact request, built by AlertService from an alert.
 */
using System;

namespace Cyvotra.Services.Model
{
  public class ContactRequest
  {
    public string CyvotraName { get; set; }
    public DateTime TimeStamp { get; set; }
  }
}
