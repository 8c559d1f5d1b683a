/*
 * Three log levels each take either a plain object or a FormattableString, whose formatting can
 * wait until it is needed, and the exception is optional.
 */
using System;

namespace Obsalin.NETClient.Common.Interfaces;

public interface ILogEx
{
    void Info(object msg, Exception exception = null);
    void Info(FormattableString msg, Exception exception = null);

    void Debug(object msg, Exception exception = null);
    void Debug(FormattableString msg, Exception exception = null);

    void Error(object msg, Exception exception = null);
    void Error(FormattableString msg, Exception exception = null);
}
