// Stand-in for Revit's add-in utility (Autodesk.RevitAddIns): the installed Revit products, read
// from the registry: one key a product under HKEY_LOCAL_MACHINE\SOFTWARE\Autodesk\Revit, with the
// string values Name, Version (the year), InstallLocation and AllUsersAddInFolder.
namespace Autodesk.RevitAddIns
{
    using System;
    using System.Collections.Generic;
    using Microsoft.Win32;

    /// <summary>
    /// A year with no member here reads as Unknown.
    /// </summary>
    public enum RevitVersion
    {
        Unknown,
        Revit2012,
        Revit2013,
        Revit2014,
        Revit2015,
        Revit2016
    }

    public class RevitProduct
    {
        public string Name { get; set; }
        public RevitVersion Version { get; set; }
        public string InstallLocation { get; set; }
        public string AllUsersAddInFolder { get; set; }
    }

    public static class RevitProductUtility
    {
        public const string ProductsKeyName = @"SOFTWARE\Autodesk\Revit";

        public static List<RevitProduct> GetAllInstalledRevitProducts()
        {
            var products = new List<RevitProduct>();
            using (var productsKey = Registry.LocalMachine.OpenSubKey(ProductsKeyName))
            {
                if (productsKey == null)
                    return products;

                foreach (var name in productsKey.GetSubKeyNames())
                {
                    using (var key = productsKey.OpenSubKey(name))
                    {
                        RevitVersion version;
                        products.Add(new RevitProduct
                        {
                            Name = (string)key.GetValue("Name"),
                            Version = Enum.TryParse("Revit" + key.GetValue("Version"), out version) ? version : RevitVersion.Unknown,
                            InstallLocation = (string)key.GetValue("InstallLocation"),
                            AllUsersAddInFolder = (string)key.GetValue("AllUsersAddInFolder")
                        });
                    }
                }
            }
            return products;
        }
    }
}
