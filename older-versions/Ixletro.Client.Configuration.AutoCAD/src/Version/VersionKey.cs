/*
 * Numbers the known AutoCAD releases from newest, at 1, to oldest, at 14. Unknown is 0, the
 * default value of an unset field.
 */
namespace Ixletro.Client.Configuration.AutoCAD.Version
{
    public enum VersionKey
    {
        Unknown = 0,
        AutoCad2016 = 1,
        AutoCad2015 = 2,
        AutoCad2014 = 3,
        AutoCad2013 = 4,
        AutoCad2012 = 5,
        AutoCad2011 = 6,
        AutoCad2010 = 7,
        AutoCad2009 = 8,
        AutoCad2008 = 9,
        AutoCad2007 = 10,
        AutoCad2006 = 11,
        AutoCad2005 = 12,
        AutoCad2004 = 13,
        AutoCad2002 = 14
    }
}
