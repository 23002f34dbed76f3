/*
 * Discovers AutoCAD installations by scanning the registry under the machine and current-user
 * roots, each for full and LT editions. Parse gathers the four scans into two lists and runs the
 * version and locale parsers over both. It then appends a current-user instance only when no
 * instance already in the machine list has an equal Version. FindInstances walks two levels below
 * a root and keeps child keys that start with the edition prefix and contain a colon.
 */
using System;
using System.Collections.Generic;
using Ixletro.Client.Configuration.AutoCAD.Contracts;
using Ixletro.Client.Configuration.AutoCAD.Locale;
using Ixletro.Client.Logging;

namespace Ixletro.Client.Configuration.AutoCAD.Instance
{
    public class AutoCadInstanceParser : IAutoCadInstanceParser
    {
        private readonly IAutoCadVersionParser _autoCadVersionParser;
        private readonly IAutoCadLocaleParser _autoCadLocaleParser;
        private readonly ILogger _logger;
        private readonly IAutoCadRegistryHelper _autoCadRegistryHelper;

        public const string ClientAppKey = "RapidPad";


        public AutoCadInstanceParser(IAutoCadVersionParser autoCadVersionParser, IAutoCadLocaleParser autoCadLocaleParser, ILogger logger, IAutoCadRegistryHelper autoCadRegistryHelper)
        {
            _autoCadVersionParser = autoCadVersionParser;
            _autoCadLocaleParser = autoCadLocaleParser;
            _logger = logger;
            _autoCadRegistryHelper = autoCadRegistryHelper;
        }

        public IList<AutoCadInstance> Parse()
        {

            // Each FindInstances call returns a new list, so results can be combined with
            // AddRange. The defaults scan the machine root for the full edition, and the second
            // call adds LT.
            var localMachineInstances = FindInstances();
            localMachineInstances.AddRange(FindInstances(false, true));

            var currentUserInstances = FindInstances(true);
            currentUserInstances.AddRange(FindInstances(true, true));

            // Versions must be parsed before the merge loop below, which compares instances only
            // by Version.
            _autoCadVersionParser.Parse(localMachineInstances);
            _autoCadLocaleParser.Parse(localMachineInstances);

            _autoCadVersionParser.Parse(currentUserInstances);
            _autoCadLocaleParser.Parse(currentUserInstances);


            //check for instances of AutoCAD in currentuser profile that aren't registered in the localmachine profile
            foreach (var currentUserInstance in currentUserInstances)
            {
                var foundInstance = false;
                foreach (var localMachineInstance in localMachineInstances)
                {
                    // Only Version is compared; key path, locale and profile are not. Instances
                    // added by this loop join the list searched for later user instances, so of
                    // several user instances sharing a Version only the first is added.
                    if (currentUserInstance.Version == localMachineInstance.Version)
                    {
                        foundInstance = true;
                        break;
                    }
                }
                if (!foundInstance)
                {
                    _logger.Info("Adding instance of AutoCAD from currentUser profile, Key: " + currentUserInstance.RegistryKey);
                    localMachineInstances.Add(currentUserInstance);
                }
            }
            return localMachineInstances;
        }

        /// <summary>
        /// Opens the root read-only for the chosen profile and edition; a missing root yields an
        /// empty list. Example with light false: a child "ACAD-a:b" is kept, while "ACAD-a" (no
        /// colon) and "ACADLT-a:b" (wrong prefix) are skipped.
        /// </summary>
        private List<AutoCadInstance> FindInstances(bool userProfile = false, bool light = false)
        {
            var instances = new List<AutoCadInstance>();

            using (var autoCadRoot = _autoCadRegistryHelper.GetAutoCadRootKey(false, userProfile, light))
            {
                if (autoCadRoot == null)
                    return instances;
                var subKeys = autoCadRoot.GetSubKeyNames();
                foreach (var subKey in subKeys)
                {
                    // Each subkey is disposed at the end of its iteration. A subkey that cannot be
                    // found comes back null and is skipped, but an access error is not caught and
                    // ends the whole scan.
                    using var subKeyParent = autoCadRoot.OpenSubKey(subKey);

                    if (subKeyParent == null)
                        continue;

                    var childSubKeys = subKeyParent.GetSubKeyNames();

                    foreach (var childSubKey in childSubKeys)
                    {
                        // IndexOf(...) != 0 means the prefix is not at the very start of the name,
                        // compared ignoring case. The colon may appear anywhere.
                        if (childSubKey.IndexOf(AutoCadInstance.GetAutoCadRegistryKeyPrefix(light),
                                    StringComparison.InvariantCultureIgnoreCase) != 0
                            || childSubKey.IndexOf(":", StringComparison.InvariantCultureIgnoreCase) == -1)
                        {
                            continue;
                        }
                        using var instanceKey = subKeyParent.OpenSubKey(childSubKey);

                        if (instanceKey == null)
                            continue;

                        // Stores the full key path, not the short child name, so IsLight inspects
                        // the whole path.
                        instances.Add(new AutoCadInstance(instanceKey.Name, userProfile));
                    }
                }

                autoCadRoot.Close();


                return instances;
            }


        }
    }
}
