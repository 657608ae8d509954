/*
 * Checks the two exports of a user built in memory, with one period and one day holding a text
 * object and an image object: the password-protected PDF written by ExportProcessor and the text
 * summary from UserProcessor. DiaryUser builds a new user on each call, so no export sees changes
 * made by another.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using _BRIVODOR.Controller;
using _BRIVODOR.Model;
using iTextSharp.text.pdf;
using Xunit;

namespace BRIVODOR.Tests
{
    public class ExportTests
    {
        private static User DiaryUser()
        {
            User u = new User { Name = "Anna", Birthdate = new DateTime(1980, 5, 3), Session = 4, TotalSessions = 4 };
            DiaryDay day = new DiaryDay(new DateTime(2024, 3, 5));
            day.add(new DiaryObject("", 0, 0, 150, 150, 0, "text", "a quiet day at sea"));
            day.add(new DiaryObject("viz1", 0, 0, 150, 150, 0, "image", "viz", new Bitmap(40, 30)));
            u.add(new TimePeriod(new DateTime(2024, 3, 1), new DateTime(2024, 3, 9), "Holiday", new List<DiaryDay> { day }));
            return u;
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void PdfExportOpensOnlyWithThePassword(bool detailed)
        {
            string folder = App.NewFolder();
            // Writes export.pdf into the folder; opening it without the password must throw, and
            // with the password the Author entry holds the user's name.
            Assert.True(ExportProcessor.ExportInfo(folder, folder, folder, DiaryUser(), detailed, "secret", new Language()));

            string pdf = Path.Combine(folder, "export.pdf");
            Assert.ThrowsAny<Exception>(() => new PdfReader(pdf));
            PdfReader reader = new PdfReader(pdf, System.Text.Encoding.ASCII.GetBytes("secret"));
            Assert.Equal("Anna", reader.Info["Author"]);
            Assert.True(reader.NumberOfPages >= 1);
        }

        [Fact]
        public void ExportFailsWhenTheFolderIsMissing()
        {
            // A folder that does not exist makes ExportInfo return false instead of throwing.
            Assert.False(ExportProcessor.ExportInfo("", "", Path.Combine(App.NewFolder(), "missing"), DiaryUser(), false, "secret", new Language()));
        }

        [Fact]
        public void TextExportListsPeriodsDaysAndObjects()
        {
            string abstractText = UserProcessor.ExportInfo(DiaryUser(), false);
            string detailedText = UserProcessor.ExportInfo(DiaryUser(), true);

            Assert.Contains("Anna", abstractText);
            Assert.Contains("[TimePeriod: Holiday]", abstractText);
            Assert.Contains("[DiaryObject: text]", abstractText);
            // The short export lists object types but leaves out their comments; the detailed
            // export includes them.
            Assert.DoesNotContain("a quiet day at sea", abstractText);
            Assert.Contains("a quiet day at sea", detailedText);
        }
    }
}
