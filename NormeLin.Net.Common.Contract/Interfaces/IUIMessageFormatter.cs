/*
 * Turns a sequence of UIMessage objects into one string.
 */
namespace NormeLin.Net.Common.Contract.Interfaces;

using System.Collections.Generic;

using NormeLin.Net.Common.Contract.DataClasses;

public interface IUIMessageFormatter {
    string Parse( IEnumerable<UIMessage> messages );
}
