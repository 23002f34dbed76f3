/*
 * Stores the command-line arguments in lowercase and answers which action was requested.
 */
using System.Collections.Generic;
using System.Linq;

namespace Ixletro.Client.Setup.Revit
{
    public class ArgumentHelper
    {
        private IEnumerable<string> _arguments;

        /// <summary>
        /// Lowercasing makes switch matching case-insensitive, so /INSTALL matches /install, but
        /// each switch must be a whole argument.
        /// </summary>
        public void Initialize(string[] args)
        {
            var lowerCaseArgs = new List<string>();

            foreach (var arg in args)
            {
                lowerCaseArgs.Add(arg.ToLower());
            }

            _arguments = lowerCaseArgs;
        }

        public string GetJoinedArguments()
        {
            // Before Initialize is called, every query answers empty or false rather than failing.
            if (_arguments == null)
            {
                return string.Empty;
            }

            return string.Join(" ", _arguments);
        }

        public bool IsGetInstances()
        {
            // A switch counts at any position, and repeating it changes nothing.
            return _arguments != null && _arguments.Any(x => x.Equals("/getinstances"));
        }

        public bool IsInstall()
        {
            return _arguments != null && _arguments.Any(x => x.Equals("/install"));
        }

        public bool IsUninstall()
        {
            return _arguments != null && _arguments.Any(x => x.Equals("/uninstall"));
        }
    }
}
