/*
 * Finds AutoCAD product entries in the registry and returns them as AutoCadInstance objects. Parse
 * first builds the list from registry key names alone, then passes that same list to the version
 * parser and then to the locale parser. Registry access goes through the injected registry helper,
 * and each key opened here is disposed before FindInstances returns.
 */
using System.Collections.Generic;
using Ixletro.Client.Configuration.AutoCAD.Contracts;
using Ixletro.Client.Configuration.AutoCAD.Version;

namespace Ixletro.Client.Configuration.AutoCAD.Instance
{
    public class AutoCadInstanceParser : IAutoCadInstanceParser
    {
        private readonly IAutoCadVersionParser _autoCadVersionParser;
        private readonly IAutoCadLocaleParser _autoCadLocaleParser;
        private readonly IAutoCadRegistryHelper _autoCadRegistryHelper;

        public const string ClientAppKey = "RapidPad";

        public AutoCadInstanceParser(IAutoCadVersionParser autoCadVersionParser,
            IAutoCadLocaleParser autoCadLocaleParser, IAutoCadRegistryHelper autoCadRegistryHelper)
        {
            _autoCadVersionParser = autoCadVersionParser;
            _autoCadLocaleParser = autoCadLocaleParser;
            _autoCadRegistryHelper = autoCadRegistryHelper;
        }
        
        /// <summary>
        /// Both parsers receive the same list object that FindInstances built, and Parse returns
        /// that object afterwards, so anything they set on its items shows up in the result.
        /// </summary>
        public IList<AutoCadInstance> Parse()
        {
            var instances = FindInstances();
            _autoCadVersionParser.Parse(instances);
            _autoCadLocaleParser.Parse(instances);

            return instances;
        }

        /// <summary>
        /// Walks two levels below the AutoCAD root: each child of the root is opened, and each of
        /// that child's subkeys whose name passes the filter becomes one instance. Returns an empty
        /// list when the root key is missing.
        /// </summary>
        private IList<AutoCadInstance> FindInstances()
        {
            var autoCadInstances = new List<AutoCadInstance>();

            // Opened with writable set to false, because discovery only reads key names.
            using (var autoCadRoot = _autoCadRegistryHelper.GetAutoCadRootKey(false))
            {
                if (autoCadRoot == null)
                    return autoCadInstances;

                foreach (string acadVerKey in autoCadRoot.GetSubKeyNames())
                {
                    // A child that no longer exists makes OpenSubKey return null; it is skipped,
                    // and the scan goes on.
                    using var acadKey = autoCadRoot.OpenSubKey(acadVerKey);
                    if (acadKey == null)
                        continue;

                    var subKeyNames = acadKey.GetSubKeyNames();

                    foreach (string childSubKey in subKeyNames)
                    {
                        // Keeps only names that start with ACAD- in any letter case and also
                        // contain a colon. For example, acad-x:y is kept, while ACAD-x and
                        // MyACAD-x:y are skipped.
                        if (childSubKey.IndexOf("ACAD-", System.StringComparison.InvariantCultureIgnoreCase) != 0
                            || childSubKey.IndexOf(":", System.StringComparison.InvariantCultureIgnoreCase) == -1)
                            continue;

                        using var instanceKey = acadKey.OpenSubKey(childSubKey);
                        if (instanceKey == null)
                            continue;

                        // RegistryKey stores instanceKey.Name, the full key path including the
                        // hive prefix, not just childSubKey. Version and Locale stay null until
                        // Parse runs the two parsers.
                        autoCadInstances.Add(new AutoCadInstance
                        {
                            RegistryKey = instanceKey.Name,
                            ClientAlreadyInstalled = false
                        });
                    }
                }

                autoCadRoot.Close();
            }

            return autoCadInstances;
        }
    }
}
