/*
 * Names the AutoCAD releases that the configuration code distinguishes, plus Unknown.
 */
namespace Ixletro.Client.Configuration.AutoCAD.Version
{
    /// <summary>
    /// Unknown comes first, so it is 0 and the default of an unset field. The rest run newest to
    /// oldest, so larger numbers mean older releases.
    /// </summary>
    public enum VersionKey
    {
        Unknown,
        AutoCad2024,
        AutoCad2023,
        AutoCad2022,
        AutoCad2021,
        AutoCad2020,
        AutoCad2019,
        AutoCad2018,
        AutoCad2017,
        AutoCad2016,
        AutoCad2015,
        AutoCad2014,
        AutoCad2013,
        AutoCad2012,
        AutoCad2011,
        AutoCad2010,
        AutoCad2009,
        AutoCad2008,
        AutoCad2007,
        AutoCad2006,
        AutoCad2005,
        AutoCad2004,
        AutoCad2002
    }
}
