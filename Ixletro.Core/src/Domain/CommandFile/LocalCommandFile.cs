/*
 * Defines a command profile (LocalCommandFile) and a request and response pair that carry lists of
 * profiles along with timestamps. The request sends the caller's current timestamp and files, and
 * the response returns a new timestamp and files. Each constructor starts its list empty, so Files
 * and Commands are non-null after construction unless later set to null.
 */
using System;
using System.Collections.Generic;
using Ixletro.Core.Api.Base;
using Ixletro.Core.Contracts;

namespace Ixletro.Core.Domain.CommandFile {
    public class LocalCommandFileSyncResponse {
        public long? NewTimeStamp { get; set; }
        public IList<LocalCommandFile> Files { get; set; }

        public LocalCommandFileSyncResponse() {
            Files = new List<LocalCommandFile>();
        }

    }

    public class LocalCommandFileSyncRequest : BaseRequest {
        public LocalCommandFileSyncRequest() {
            Files = new List<LocalCommandFile>();
        }

        public long? CurrentTimeStamp { get; set; }
        public IList<LocalCommandFile> Files { get; set;}
    }

    public class LocalCommandFile : BaseRequest, IProfileKey {
        /// <summary>
        /// Format string that turns a value into a file name ending in ".json".
        /// </summary>
        public const string FilenameFormat = "{0}.json";

        public LocalCommandFile() {
            Commands = new List<LocalAutoCadCommandConfiguration>();
        }

        public Guid Id { get; set; }
        public Guid Tag { get; set; }

        public string ChangedByName { get; set; }
        public string Name { get; set; }
        public bool IsDirty { get; set; }
        public bool IsDeleted { get; set; }

        public bool IsCompanyProfile { get; set; }

        /// <summary>
        /// Kept out of JSON, so it only lives in the object in memory.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string CurrentFileName { get; set; }

        public IList<LocalAutoCadCommandConfiguration> Commands { get; set; }
    }
}
