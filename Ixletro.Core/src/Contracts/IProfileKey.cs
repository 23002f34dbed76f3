/*
 * Contract exposing an Id and Tag Guid pair, implemented by CommandProfileKey and
 * LocalCommandFile.
 */
using System;

namespace Ixletro.Core.Contracts {
    public interface IProfileKey {
        Guid Id { get; }
        Guid Tag { get; }
    }
}
