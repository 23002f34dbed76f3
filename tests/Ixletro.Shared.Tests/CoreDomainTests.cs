/*
 * Checks three domain rules: a license survives its own byte form while other serialized data is
 * refused, and profile keys compare by both Guids in their places. It also checks that command
 * configurations write their type as text and fall back when the type or id is missing.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Ixletro.Core.Domain;
using Ixletro.Core.Domain.CommandFile;
using Ixletro.Core.Exceptions;
using Newtonsoft.Json;
using Xunit;

namespace Ixletro.Shared.Tests
{
    public class CoreDomainTests
    {
        [Fact]
        public void LicenseSurvivesItsBytesAndOtherBytesAreRefused()
        {
            var license = new ClientLicense { EndDate = new DateTimeOffset(2030, 1, 2, 0, 0, 0, TimeSpan.Zero), IsTrial = true, MachineName = "DESK-1" };

            var copy = ClientLicense.FromByteArray(license.GetLicenseData());

            Assert.Equal(license.EndDate, copy.EndDate);
            Assert.True(copy.IsTrial);
            Assert.Equal("DESK-1", copy.MachineName);

            using (var stream = new MemoryStream())
            {
                // A serialized string is readable BinaryFormatter data but not a license, so the
                // refusal comes from the wrong content, not from broken bytes.
                new BinaryFormatter().Serialize(stream, "not a license");
                Assert.Throws<InvalidLicenseException>(() => ClientLicense.FromByteArray(stream.ToArray()));
            }
        }

        [Fact]
        public void ProfileKeysAreEqualByIdAndTag()
        {
            Guid id = Guid.NewGuid(), tag = Guid.NewGuid();

            Assert.Equal(new CommandProfileKey(id, tag), new CommandProfileKey(id, tag));
            Assert.NotEqual(new CommandProfileKey(id, tag), new CommandProfileKey(id, Guid.NewGuid()));
            // Swapping the two Guids gives a different key, so the constructor's argument order
            // matters.
            Assert.NotEqual(new CommandProfileKey(id, tag), new CommandProfileKey(tag, id));
        }

        [Fact]
        public void CommandTypeTravelsAsTextAndTheTagStandsInForAMissingId()
        {
            var tag = Guid.NewGuid();
            var json = JsonConvert.SerializeObject(new LocalAutoCadCommandConfiguration { Tag = tag, Type = CommandType.Revit });

            // CommandType is written by name, so the JSON carries "Revit" rather than a number.
            Assert.Contains("\"Type\":\"Revit\"", json);
            var copy = JsonConvert.DeserializeObject<LocalAutoCadCommandConfiguration>(json);
            Assert.Equal(CommandType.Revit, copy.GetSafeType());
            Assert.Equal(tag, copy.GetEffectiveId());

            // Here only Id is set and Type is null, so GetSafeType falls back to AutoCAD and
            // GetEffectiveId returns the Id. The first copy had only a Tag and got the tag back.
            var withoutType = JsonConvert.DeserializeObject<LocalAutoCadCommandConfiguration>("{\"Id\":\"" + tag + "\",\"Type\":null}");
            Assert.Equal(CommandType.AutoCAD, withoutType.GetSafeType());
            Assert.Equal(tag, withoutType.GetEffectiveId());
        }
    }
}
