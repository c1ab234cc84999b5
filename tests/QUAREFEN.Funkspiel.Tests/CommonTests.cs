/*
 * Each test builds Common and Client objects directly, from literals, event args or an in-memory
 * DataTable, and asserts the exact strings, numbers and equality they give, so a change to a
 * naming, padding or equality rule fails here. The tests share no state except DebugHelper, which
 * is static, so that test checks only the text written after it starts.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using QUAREFEN.Funkspiel.Client;
using QUAREFEN.Funkspiel.Common;
using Xunit;
using FileInfo = QUAREFEN.Funkspiel.Common.FileInfo;

namespace QUAREFEN.Funkspiel.Tests
{
    /// <summary>
    /// The Common library's own rules, which need no server.
    /// </summary>
    public class CommonTests
    {
        [Fact]
        public void ManagementNamesAreGeneratedFromTheLoopName()
        {
            // The expected values show the rule: umlauts and ß are spelled out, letters are
            // lowered, the "Funkspiel - " prefix and the trailing period are dropped, and a run of
            // spaces becomes one hyphen.
            Assert.Equal("muenchen-sued", ManagementObjectPropertiesGenerator.CreateShortname("Funkspiel - München   Süd."));
            Assert.Equal("grossstadt-oeste", ManagementObjectPropertiesGenerator.CreateShortname("Großstadt Öste"));
            // The database name takes a "funkspiel_" prefix and turns hyphens into underscores;
            // the link is built from the lowered, hyphenated name.
            Assert.Equal("funkspiel_muenchen_sued", ManagementObjectPropertiesGenerator.CreateDbName("muenchen-sued"));
            Assert.Equal("http://kreis-nord.loops.example/", ManagementObjectPropertiesGenerator.CreateLink("Kreis Nord"));
            Assert.Null(ManagementObjectPropertiesGenerator.CreateShortname(null));
            Assert.Null(ManagementObjectPropertiesGenerator.CreateDbName(null));
            Assert.Null(ManagementObjectPropertiesGenerator.CreateLink(null));
        }

        [Fact]
        public void AddEmptyTakesTheNextFreeNameAndGroupsArePositionedByIndex()
        {
            var groups = new GroupRepository();
            groups.Add(new Group("Schleife 1"));
            groups.Add(new Group("Schleife 3"));
            Group added = groups.AddEmpty();
            // With "Schleife 1" and "Schleife 3" present, AddEmpty takes the lowest free number,
            // 2, not the next after the highest.
            Assert.Equal("Schleife 2", added.Name);
            // Position is the index plus one, so the added group is appended at position 3 even
            // though its name sorts second; replacing index 0 keeps position 1.
            Assert.Equal(new[] { 1, 2, 3 }, new[] { groups[0].Position, groups[1].Position, added.Position });
            groups[0] = new Group("Ersatz");
            Assert.Equal(1, groups[0].Position);
            // Two groups that differ only in the first constructor argument count as one, so
            // equality and hash code ignore that argument.
            Assert.Single(new HashSet<Group> { new Group(1, "Schleife 1"), new Group(2, "Schleife 1") });

            var keywords = new KeywordRepository();
            keywords.AddEmpty();
            // On an empty repository the second empty keyword is numbered 2.
            Assert.Equal("Stichwort 2", keywords.AddEmpty().Value);
        }

        [Fact]
        public void FileTypesPathsAndSpaceFollowTheFiles()
        {
            // The type is chosen by extension regardless of case, and ".Skin.dll" is checked
            // before a plain ".dll", which counts as an extension.
            Assert.Equal(FileType.Audio, new FileInfo("Sirene.MP3", DateTime.Now, 1).Type);
            Assert.Equal(FileType.Image, new FileInfo("Karte.jpeg", DateTime.Now, 1).Type);
            Assert.Equal(FileType.Skin, new FileInfo("FMS.Skin.dll", DateTime.Now, 1).Type);
            Assert.Equal(FileType.Extension, new FileInfo("Plugin.dll", DateTime.Now, 1).Type);
            Assert.Equal(FileType.Unknown, new FileInfo("Plan.txt", DateTime.Now, 1).Type);
            // A server path is mapped under ApplicationData with backslashes, here keeping the
            // "files" folder and the name; null gives an empty string, not null.
            Assert.Equal(ConfigurationBase.ApplicationData + "\\files\\Plan.txt", FileInfo.ConvertToDisk("/srv/files/Plan.txt"));
            Assert.Equal(string.Empty, FileInfo.ConvertToDisk(null));
            // Files with different names and sizes are equal when the file names of their paths
            // match.
            Assert.Equal(new FileInfo("a", DateTime.Now, 1, "/x/Plan.txt"), new FileInfo("b", DateTime.Now, 2, "/y/Plan.txt"));

            var files = new FileInfoRepository { AvailableSpace = 100 };
            var plan = new FileInfo("Plan.txt", DateTime.Now, 30);
            files.Add(plan);
            files.Add(new FileInfo("Karte.png", DateTime.Now, 20));
            // The sizes 30 and 20 add up to 50 used of 100 available, leaving 50 free.
            Assert.Equal(50, files.UsedSpace);
            Assert.Equal(50, files.FreeSpace);
            files[1] = new FileInfo("Karte2.png", DateTime.Now, 10);
            files.Remove(plan);
            Assert.Equal(10, files.UsedSpace);
            // After replacing the 20 with a 10 and removing the 30, 10 is used, which is 10
            // percent of 100.
            Assert.Equal(10, files.UsedSpacePercent);
            Assert.True(files.ContainsName("Karte2.png"));
            Assert.False(files.ContainsName("Plan.txt"));
        }

        [Fact]
        public void CollectionChangedInfoIsTakenFromTheEventArgs()
        {
            var user = new User { Id = 4 };
            var added = new CollectionChangedInfo(Guid.Empty, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, user, 2));
            // ItemId is read from the item's Id, here 4, and Index from the event's index.
            Assert.Equal((NotifyCollectionChangedAction.Add, 2, 4), (added.Action, added.Index, added.ItemId));
            Assert.Same(user, added.Item);

            var removed = new CollectionChangedInfo(Guid.Empty, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, user, 5));
            Assert.Equal((5, 4), (removed.Index, removed.ItemId));
            // On Remove the index and id are kept but the item itself is not.
            Assert.Null(removed.Item);

            // For Replace the args take the new item first, and ItemId comes from it, 6, not from
            // the old one.
            var replaced = new CollectionChangedInfo(Guid.Empty, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, new User { Id = 6 }, user, 1));
            Assert.Equal((1, 6), (replaced.Index, replaced.ItemId));
            Assert.Throws<ArgumentNullException>(() => new CollectionChangedInfo(Guid.Empty, null));
        }

        [Fact]
        public void CredentialsShowTheIdAndTenCharactersOfTheName()
        {
            var id = Guid.NewGuid();
            // The name is lowered and padded with spaces or cut to ten characters: "Anna" gets six
            // spaces, and "Maximiliane" loses its last letter.
            Assert.Equal(id + " anna      ", new Credentials(id, new User { Name = "Anna" }).ToString());
            Assert.Equal(id + " maximilian", new Credentials(id, new User { Name = "Maximiliane" }).ToString());
            // Without a user the name part is ten spaces.
            Assert.Equal(id + "           ", new Credentials(id).ToString());
        }

        [Fact]
        public void BannedSecondsAreReadFromTheMessage()
        {
            Assert.Equal(600, new TeamspeakBannedException("you may retry in 600 seconds").Seconds);
        }

        [Fact]
        public void BillsAreReadInColumnOrderAndEqualByIdAndNumber()
        {
            var id = new Guid("3f2a1b00-0000-0000-0000-000000000001");
            var table = new DataTable();
            // The test builds one row with these columns, types and order.
            foreach (var (name, type) in new[] { ("Id", typeof(Guid)), ("Number", typeof(int)), ("PayDate", typeof(DateTime)), ("NewPayDate", typeof(DateTime)),
                ("Price", typeof(double)), ("Months", typeof(int)), ("IsPayed", typeof(bool)), ("IsCanceled", typeof(bool)), ("Notification", typeof(DateTime)), ("PayType", typeof(string)) })
                table.Columns.Add(name, type);
            table.Rows.Add(id, 7, new DateTime(2026, 1, 1), new DateTime(2026, 2, 1), 9.5, 12, true, false, new DateTime(2026, 1, 15), "paypal");
            IDataReader reader = table.CreateDataReader();
            reader.Read();

            var bill = new ManagementBill(reader);
            // The PayType text "paypal" is matched to PayType.PayPal.
            Assert.Equal((7, 9.5, 12, true, PayType.PayPal), (bill.Number, bill.Price, bill.Months, bill.IsPayed, bill.PayType));
            Assert.Equal(new DateTime(2026, 2, 1), bill.NewPayDate);
            // The number is padded to four digits, while 12345 is kept whole rather than cut.
            Assert.Equal("Rechnung-0007.pdf", bill.FileName);
            Assert.Equal("Rechnung-12345.pdf", new ManagementBill(id, 12345, DateTime.Now, 1, 1, false).FileName);
            // CustomerId is the first four characters of the id.
            Assert.Equal("3f2a", bill.CustomerId);
            // Bills with the same id and number are equal even when price, months and payment
            // differ; number 8 with otherwise equal values is not.
            Assert.Equal(bill, new ManagementBill(id, 7, DateTime.Now, 1, 1, false));
            Assert.NotEqual(bill, new ManagementBill(id, 8, DateTime.Now, 9.5, 12, true));
        }

        [Fact]
        public void ExceptionMockKeepsTheExceptionAndItsInnerOne()
        {
            Exception thrown;
            // Throwing fills StackTrace, which a new, unthrown exception leaves null, so the
            // Contains check below has text to find.
            try
            {
                throw new InvalidOperationException("außen", new TimeoutException("innen"));
            }
            catch (Exception ex)
            {
                thrown = ex;
            }

            var mock = new ExceptionMock(thrown, "Leitstelle");
            Assert.Equal("TimeoutException", mock.InnerException.Type);
            string text = mock.ToString();
            // The text starts with the type name, " occurred at " and the source, then the message
            // on a new line indented three spaces.
            Assert.StartsWith("InvalidOperationException occurred at Leitstelle\n   außen", text);
            Assert.Contains(thrown.StackTrace, text);
            Assert.Contains("=== INNER EXCEPTION ===", text);
            Assert.Contains("innen", text);
            // A null exception gives the type name "EmptyException" instead of throwing.
            Assert.Equal("EmptyException", new ExceptionMock(null).Type);
        }

        [Fact]
        public void DebugHelperAppendsTimeStampedLines()
        {
            int raised = 0;
            PropertyChangedEventHandler handler = (sender, e) => raised++;
            DebugHelper.PropertyChanged += handler;
            // DebugHelper.Text may hold lines from earlier runs or be null, so only the part after
            // this length is checked.
            string before = DebugHelper.Text ?? string.Empty;
            DebugHelper.Write("erste Zeile");
            DebugHelper.Write("zweite Zeile");
            // The handler is removed so that later writes elsewhere don't change the count of two,
            // one per Write.
            DebugHelper.PropertyChanged -= handler;

            string[] lines = DebugHelper.Text.Substring(before.Length).Split('\n', StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(2, raised);
            // Each line starts with a time stamp to the millisecond, then a space and the text.
            Assert.Matches(@"^\d{4}-\d{2}-\d{2} \d{2}:\d{2}:\d{2}\.\d{3} erste Zeile$", lines[0]);
            Assert.EndsWith(" zweite Zeile", lines[1]);
        }
    }
}
