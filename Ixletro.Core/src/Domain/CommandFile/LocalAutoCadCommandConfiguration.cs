/*
 * One command entry in a profile, holding identity Guids, deleted and dirty flags, a trigger, the
 * command text and a command type.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ixletro.Core.Domain.CommandFile {
    public class LocalAutoCadCommandConfiguration {
        public Guid Id { get; set; }
        public Guid Tag { get; set; }
        public bool IsDeleted { get; set; }
        public bool IsDirty { get; set; }

        /// <summary>
        /// Written to JSON as the enum name; assigning null is ignored, so the type keeps its last
        /// value, starting at AutoCAD.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public CommandType? Type { get => _type;
            set { if(value.HasValue) _type = value.Value; } }
        private CommandType _type;

        /// <summary>
        /// Returns the stored type as a non-nullable value, the same one the Type getter yields.
        /// </summary>
        public CommandType GetSafeType() {
            return _type;
        }

        public string Trigger { get; set; }
        public string Command { get; set; }
        public bool ClearCurrentCommand { get; set; }
        
        /// <summary>
        /// Uses Tag when Id is the empty Guid; for example, Id empty and Tag T gives T, otherwise
        /// Id.
        /// </summary>
        public Guid GetEffectiveId() => Id == Guid.Empty ? Tag : Id;
    }
}
