/*
 * Immutable key built from an Id and Tag Guid pair, with value equality so keys holding the same
 * pair match in hash-based collections.
 */
using System;
using Ixletro.Core.Contracts;

namespace Ixletro.Core.Domain.CommandFile {
    public class CommandProfileKey : IProfileKey {
        private readonly int _hashCode;

        public Guid Id { get; }
        public Guid Tag { get; }

        public CommandProfileKey(Guid id, Guid tag) {
            Id = id;
            Tag = tag;

            // The hash is computed once from the text "Id|Tag", so equal pairs always give equal
            // hashes, consistent with Equals.
            _hashCode = $"{Id}|{Tag}".GetHashCode();
        }

        public override string ToString() => $"ProfileKey-({Id}):({Tag})";

        public override bool Equals(object obj) => obj is CommandProfileKey key && Id == key.Id && Tag == key.Tag;

        public override int GetHashCode() => _hashCode;
    }
}
