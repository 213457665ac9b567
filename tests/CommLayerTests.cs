/*
 * Tests the communication-layer client against one server process shared by the whole test class,
 * and checks that each data type written to XML reads back through CommunicationLayerSerializer.
 * CommLayerServerFixture owns that process. xUnit creates the fixture before the first test of
 * CommLayerTests and disposes it after the last, so every test talks to the same server and URL.
 * Each test instance builds its own CommLayerClient on that URL, and failed calls are checked by
 * exception type and error code. RoundTrip serializes a value, checks the root element's name and
 * deserializes it again.
 */
using System;
using System.Diagnostics;
using System.Xml;
using Evrebex.CommunicationLayer.Clientside;
using Evrebex.CommunicationLayer.Clientside.Exceptions;
using Evrebex.CommunicationLayer.DataTypes;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Given to CommLayerTests through IClassFixture, so one instance and one server process serve
    /// all of that class's tests.
    /// </summary>
    public class CommLayerServerFixture : IDisposable
    {
        /// <summary>
        /// Base address of the started server: loopback, the port reported by TestUtil.StartServer,
        /// and a trailing slash.
        /// </summary>
        public readonly string Url;
        private readonly Process server;

        public CommLayerServerFixture()
        {
            int port;
            // The port comes back through the out parameter and is only known after the call, so
            // Url can only be built afterwards.
            server = TestUtil.StartServer("CommLayerServer", "CommLayerServer.exe", out port);
            Url = "http://127.0.0.1:" + port + "/";
        }

        public void Dispose()
        {
            // Kill ends the server at once, with no shutdown of its own; this runs once, after the
            // class's last test.
            server.Kill();
        }
    }

    public class CommLayerTests : IClassFixture<CommLayerServerFixture>
    {
        private readonly CommLayerClient client;

        /// <summary>
        /// xUnit makes a new instance for each test method, so each test gets a fresh client, but
        /// all of them reach the same shared server.
        /// </summary>
        public CommLayerTests(CommLayerServerFixture server)
        {
            client = new CommLayerClient(server.Url);
        }

        [Fact]
        public void CheckForUpdateListsNewerReleasesNewestLast()
        {
            UpdateInformationCl info = client.CheckForUpdate(new StringCl("SOC"), new StringCl("1.5.0.1"));
            Assert.Equal(2, info.AvailableUpdates.Count);
            AvailableUpdateCl last = (AvailableUpdateCl)info.AvailableUpdates[1];
            Assert.Equal("1.7.0.0", last.Version);
            Assert.Equal(UpdateLevel.Critical, last.UpdateLevel);
            Assert.Equal("http://updates.example/soc/1.7.0.0", last.DownloadLink);
            Assert.Equal("Security & stability update", last.UpdateMessages[0].Message);

            Assert.Empty(client.CheckForUpdate(new StringCl("SOC"), new StringCl("1.7.0.0")).AvailableUpdates);
        }

        [Fact]
        public void ServerErrorsBecomeResponseExceptions()
        {
            // An error reported by the server reaches the caller as
            // CommLayerClientResponseException, carrying the server's message text and error code
            // unchanged.
            CommLayerClientResponseException notServed = Assert.Throws<CommLayerClientResponseException>(() => client.GetUserInformation(new UserInformation()));
            Assert.Equal("The stand-in server does not serve GetUserInformation", notServed.Message);
            Assert.Equal(CommLayerErrorCodes.CommLayer_NotImplemented, notServed.errCode);

            // An unknown product code is an error response with its own code, not an empty update
            // list.
            CommLayerClientResponseException unknown = Assert.Throws<CommLayerClientResponseException>(() => client.CheckForUpdate(new StringCl("NOPE"), new StringCl("1.0")));
            Assert.Equal(CommLayerErrorCodes.CommLayer_ProductCode_not_found, unknown.errCode);
        }

        [Fact]
        public void NoServerGivesConnectivityException()
        {
            // FreePort gives a port where nothing listens, so the request fails before any
            // response. That is a connectivity exception, a different type from the response
            // exception above.
            CommLayerClient nobody = new CommLayerClient("http://127.0.0.1:" + TestUtil.FreePort() + "/");
            CommLayerClientConnectivityException e = Assert.Throws<CommLayerClientConnectivityException>(() => nobody.CheckForUpdate(new StringCl("SOC"), new StringCl("1.0")));
            Assert.Equal(CommLayerErrorCodes.ErrorDetectedWhileTryingConnectingToCommunicationLayerServerSide, e.errCode);
        }

        /// <summary>
        /// The root element must carry T's class name, and Deserialize must return exactly a T;
        /// Assert.IsType returns it typed, so callers can read its fields.
        /// </summary>
        private static T RoundTrip<T>(ACommunicationLayerDataType data) where T : ACommunicationLayerDataType
        {
            XmlNode xml = data.SerializeToXml();
            Assert.Equal(typeof(T).Name, xml.Name);
            return Assert.IsType<T>(new CommunicationLayerSerializer().Deserialize(xml));
        }

        [Fact]
        public void NewDataTypesReadBackWhatTheyWrite()
        {
            // An empty string must come back as empty, not as null.
            Assert.Equal("", RoundTrip<StringCl>(new StringCl("")).Value);
            Guid guid = Guid.NewGuid();
            Assert.Equal(guid, RoundTrip<GuidCl>(new GuidCl(guid)).Value);

            OneGraphicCl graphic = new OneGraphicCl();
            graphic.Graphic = new byte[] { 1, 2, 3 };
            graphic.GraphicName = "seal";
            OneGraphicCl graphicBack = RoundTrip<OneGraphicCl>(graphic);
            Assert.Equal(new byte[] { 1, 2, 3 }, graphicBack.Graphic);
            Assert.Equal("seal", graphicBack.GraphicName);

            // A hash-algorithm identifier string and two hash bytes; both must survive the trip,
            // alone and nested inside a TimeStampRequest.
            MessageImprint imprint = new MessageImprint("2.16.840.1.101.3.4.2.1", new byte[] { 9, 8 });
            // The nonce 42 and the final flag true are read back below as nonce and certReq.
            TimeStampRequest request = RoundTrip<TimeStampRequest>(new TimeStampRequest(imprint, "1.2.3", 42, true));
            Assert.Equal(new byte[] { 9, 8 }, request.messageImprint.hashedMessage);
            Assert.Equal("2.16.840.1.101.3.4.2.1", request.messageImprint.hashAlgorithm);
            Assert.Equal(42, request.nonce);
            Assert.True(request.certReq);
            Assert.Equal(new byte[] { 9, 8 }, RoundTrip<MessageImprint>(imprint).hashedMessage);

            // The three constructor values come back in status, statusString and failInfo: 2,
            // "rejected" and 5.
            PKIStatusInfo status = RoundTrip<PKIStatusInfo>(new PKIStatusInfo(2, "rejected", 5));
            Assert.Equal(2, status.status);
            Assert.Equal("rejected", status.statusString);
            Assert.Equal(5, status.failInfo);

            // A nested tree: request and debit from the constructor, with the response and debit
            // result set afterwards. The debit text contains markup and must come back as the same
            // text, not as child elements.
            TimeStampAndDebitCl both = new TimeStampAndDebitCl(new TimeStampRequest(imprint, "", 7, false), new DebitCl(new UserInformation(), "<ink>1</ink>"));
            both.TimeStampResponse = new TimeStampResponse(new PKIStatusInfo(0, "granted", 0));
            both.DebitResult = new DebitResultCl(true, 1m, 9m, "T1");
            TimeStampAndDebitCl bothBack = RoundTrip<TimeStampAndDebitCl>(both);
            Assert.Equal(7, bothBack.TimeStampRequest.nonce);
            Assert.Equal("<ink>1</ink>", bothBack.Debit.DebitInformation);
            Assert.Equal("granted", bothBack.TimeStampResponse.status.statusString);
            Assert.Equal("T1", bothBack.DebitResult.TransactionID);

            UserInformation user = new UserInformation();
            user.UserName = "alice";
            RegisterUserInfoCl register = RoundTrip<RegisterUserInfoCl>(new RegisterUserInfoCl(user, "alice@example.org"));
            Assert.Equal("alice", register.UserInfo.UserName);
            Assert.Equal("alice@example.org", register.Email);

            RequestRegInfoChallengeCl challenge = RoundTrip<RequestRegInfoChallengeCl>(new RequestRegInfoChallengeCl(guid, "c1"));
            Assert.Equal(guid, challenge.Guid);
            Assert.Equal("c1", challenge.Challenge);

            // A merchant with one entry in each of its three lists. The items are cast when read
            // back, because the lists hand out untyped elements.
            MerchantInfoCl merchant = new MerchantInfoCl();
            merchant.MerchantGuid = guid;
            merchant.MerchantName = "M";
            merchant.BannerImage = new byte[] { 4 };
            MerchantTroContentCl tro = new MerchantTroContentCl();
            tro.LanguageId = "en";
            tro.Content = "About us";
            merchant.AboutUsContent.Add(tro);
            MerchantRegionInfoCl region = new MerchantRegionInfoCl();
            region.RegionId = "W";
            region.Translation = "Vienna";
            merchant.RegionInfos.Add(region);
            MerchantCountryDescCl country = new MerchantCountryDescCl();
            country.CountryId = "AT";
            merchant.CountryDescriptions.Add(country);
            MerchantInfoCl merchantBack = RoundTrip<MerchantInfoCl>(merchant);
            Assert.Equal(guid, merchantBack.MerchantGuid);
            Assert.Equal("M", merchantBack.MerchantName);
            Assert.Equal(new byte[] { 4 }, merchantBack.BannerImage);
            Assert.Equal("About us", ((MerchantTroContentCl)merchantBack.AboutUsContent[0]).Content);
            Assert.Equal("Vienna", ((MerchantRegionInfoCl)merchantBack.RegionInfos[0]).Translation);
            Assert.Equal("AT", ((MerchantCountryDescCl)merchantBack.CountryDescriptions[0]).CountryId);
            Assert.Equal("About us", RoundTrip<MerchantTroContentCl>(tro).Content);
            Assert.Equal("W", RoundTrip<MerchantRegionInfoCl>(region).RegionId);

            // Message, error code, 3 wrong trials and a five-minute lock go in; after the trip,
            // AccountPinTimeLocked reports the lock as active.
            CommLayerWrongPinEx pin = RoundTrip<CommLayerWrongPinEx>(new CommLayerWrongPinEx("wrong pin", CommLayerErrorCodes.CommLayer_InvalidPIN, 3, TimeSpan.FromMinutes(5)));
            Assert.Equal("wrong pin", pin.Message);
            Assert.Equal(CommLayerErrorCodes.CommLayer_InvalidPIN, pin.ErrorCode);
            Assert.Equal(3, pin.WrongPinTrialsSinceLastValid);
            Assert.True(pin.AccountPinTimeLocked);
            // The lock ends at one time, however often it is asked.
            DateTime until = pin.AccountPinTimeLockedUntilClientTime;
            // If the lock's end were worked out again from the current time on each read, the two
            // reads 20 ms apart would differ.
            System.Threading.Thread.Sleep(20);
            Assert.Equal(until, pin.AccountPinTimeLockedUntilClientTime);

            // A response's message is the same through the base type.
            CommLayerException asBase = RoundTrip<CommLayerResponseEx>(new CommLayerResponseEx("not served", CommLayerErrorCodes.CommLayer_NotImplemented));
            // Declared as the base CommLayerException, so Message is read through the base type
            // after the trip.
            Assert.Equal("not served", asBase.Message);

            // An account's texts, its provider id and its empty document data read back, and write again.
            AccountInformationCl account = new AccountInformationCl();
            // The '<' and '&' must be escaped when written as XML and restored on reading.
            account.DscMessage = "Ink < 10 & low";
            account.ExtendedAccountInformation.StampServiceProviderId = "TSP-1";
            // Round-tripped twice, so an object that was itself read back must serialize and read
            // back again.
            AccountInformationCl accountBack = RoundTrip<AccountInformationCl>(RoundTrip<AccountInformationCl>(account));
            Assert.Equal("Ink < 10 & low", accountBack.DscMessage);
            Assert.Equal("TSP-1", accountBack.ExtendedAccountInformation.StampServiceProviderId);

            // Time-stamp times are written in the Gregorian calendar whatever the culture.
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // In th-TH the default calendar counts years differently from Gregorian, so a
            // culture-bound format would not give 2024.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("th-TH");
            string stamp = ACommunicationLayerDataType.DateTimeToTSDateTime(new DateTime(2024, 1, 31, 23, 59, 59));
            System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            // The digits follow year, month, day, hour, minute and second with no separators: 31
            // Jan 2024 23:59:59 gives 20240131235959.
            Assert.Equal("20240131235959", stamp);
        }
    }
}
