/*
 * A test logger that keeps every exception passed to Log, in order, so tests can count and inspect
 * them.
 */
using System;
using System.Collections.Generic;
using Reliable.BusinessDomains.Animations;

namespace Reliable.DataPersistence.Animations.Tests
{
  public class RecordingExceptionLogger : IExceptionLogger
  {
    public List<Exception> Logged { get; } = new List<Exception>();

    public void Log(Exception exception)
    {
      this.Logged.Add(exception);
    }
  }
}
