/*
 * Declares a sink that receives exceptions callers catch and report.
 */
using System;

namespace Reliable.BusinessDomains.Animations
{
  public interface IExceptionLogger
  {
    void Log(Exception exception);
  }
}
