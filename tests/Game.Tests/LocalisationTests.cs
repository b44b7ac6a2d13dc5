/*
 * Tests localisation: parsing of the two text formats, language choice at startup, text meshes,
 * the iOS translator, per-language textures and loading from an external folder. Each test gets a
 * fresh temporary folder, whose path goes into UNITY_DATA_PATH. Write drops files into that folder
 * under relative paths. Dispose clears that variable and UNITY_PLATFORM, restores the UI culture
 * captured at construction, sets the default language back to AutoSelect and deletes the folder.
 * This way a test that changes these values leaves nothing behind for the next one.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Issue 5: text files, starting localisation, text meshes, the iOS binding, per-language textures, external data.</summary>
    public class LocalisationTests : IDisposable
    {
        /// <summary>
        /// A GUID in the name keeps folders apart. xUnit builds a new instance for each test, so
        /// every test starts with its own empty folder.
        /// </summary>
        readonly string mData = Path.Combine(Path.GetTempPath(), "g2b-data-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Captured when the instance is built, before any test changes the culture, so Dispose can
        /// put it back.
        /// </summary>
        readonly CultureInfo mCulture = Thread.CurrentThread.CurrentUICulture;

        public LocalisationTests()
        {
            Directory.CreateDirectory(mData);
            // Points data lookups at the temporary folder; the external data test builds its
            // expected URL from this same path.
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", mData);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", null);
            Environment.SetEnvironmentVariable("UNITY_PLATFORM", null);
            Thread.CurrentThread.CurrentUICulture = mCulture;
            // Init_TakesTheSavedLanguage sets this to Auto, so it is put back here for the tests
            // that follow.
            ConfigSwitcher.Locale.DefaultLanguage = ConfigSwitcher.Locale.SelectionType.AutoSelect;
            // The recursive delete also removes subfolders that Write created, such as en.lproj
            // and Data.
            Directory.Delete(mData, true);
        }

        void Write(string file, string text)
        {
            string path = Path.Combine(mData, file);
            // Creates parent folders for nested paths like en.lproj/Localizable.strings. For a
            // top-level file this is the data folder itself, which already exists, and the call
            // does nothing.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }

        [Fact]
        public void LprojParser_ReadsBothFormatsWithTheirFlags()
        {
            StandIn.Reset();
            // An entry here is a line starting with ';' that gives id|size|flags, followed by text
            // lines up to the next ';' line. The asserts show several things: lines are joined
            // with '@@', the U flag makes the text upper case, CR is stripped and the blank line
            // is dropped. An IOS-only entry is left out, and 'PC:ClickPC' makes this PC run take
            // ClickPC's text and size.
            var game = LprojParser.ParseLORVOZAFormatWithFile(
                ";Title|120|U|\nHello\r\nWorld\n\n;Tap|100|IOS|\nTap here\n;Click|100|PC:ClickPC|\nTap to play\n;ClickPC|90||\nClick to play\n");
            Assert.Equal("HELLO@@WORLD", game["Title"].str);
            Assert.Equal(120, game["Title"].fontSize);
            Assert.False(game.ContainsKey("Tap"));       // iOS only, and this is a PC
            Assert.Equal("Click to play", game["Click"].str);
            Assert.Equal(90, game["Click"].fontSize);
            // With no trailing '|', the flags field still ends at the newline, so U is still
            // applied.
            Assert.Equal("MAIN MENU", LprojParser.ParseLORVOZAFormatWithFile(";Menu|100|U\nMain menu\n")["Menu"].str);   // flags end with the line

            // The .strings format is "id" = "size|flags|text". Escaped quotes in the text become
            // plain quotes, a line that is not an entry is skipped, and flags are separated by
            // spaces.
            Write("en.lproj/Localizable.strings",
                "\"Title\" = \"80|U|say \\\"hi\\\" now\";\n\"Tap\" = \"100|IOS|Tap\";\nnot an entry\n\"Both\" = \"100|IOS PC|a|b\";\n");
            var strings = LprojParser.ParseLprojWithFile("en.lproj/Localizable.strings");
            Assert.Equal("SAY \"HI\" NOW", strings["Title"].str);
            Assert.Equal(80, strings["Title"].fontSize);
            Assert.False(strings.ContainsKey("Tap"));
            // Only the first two '|' split fields, so a '|' inside the text is kept. The IOS PC
            // flags let this entry through on this run.
            Assert.Equal("a|b", strings["Both"].str);
        }

        [Fact]
        public void Init_TakesTheSavedLanguageElseTheDefaultAndLoadsItsFile()
        {
            StandIn.Reset();
            // No saved language: the default is read from Language.txt, which picks the device language.
            ConfigSwitcher.Locale.DefaultLanguage = ConfigSwitcher.Locale.SelectionType.Auto;
            // The CRLF ending after the value has to be tolerated when it is read.
            Write("Language.txt", "AutoSelect\r\n");
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("fr-FR");
            // An empty saved language counts as none, so Init falls back to the default.
            SaveGameGlobals.Instance.Language = "";

            LocalizationManager.Init();
            Assert.Equal("French", LocalizationManager.Language);
            // Init also writes the chosen language back into the save globals, so the next start
            // finds it saved.
            Assert.Equal("French", SaveGameGlobals.Instance.Language);
            Assert.Equal("Reprendre", LocalizationManager.GetLocalizedText("Resume").str);
            // A missing id gives 'ID : ' followed by the id, and an empty id is shown as <Empty
            // String>.
            Assert.Equal("ID : NoSuchId", LocalizationManager.GetLocalizedText("NoSuchId").str);
            Assert.Equal("ID : <Empty String>", LocalizationManager.GetLocalizedText("").str);

            // A saved language wins over the default.
            SaveGameGlobals.Instance.Language = "English";
            LocalizationManager.Init();
            Assert.Equal("Resume", LocalizationManager.GetLocalizedText("Resume").str);
        }

        [Fact]
        public void CreateTextMeshFromLocale_MakesTheFontPrefabScaledByTheSize()
        {
            StandIn.Reset();
            // Loads the table straight from a string, without Init or any file.
            LocalizationManager.InitLocalization(";Welcome|150||\nHello\nWorld\n");

            GameObject text = LocalizationManager.CreateTextMeshFromLocale("Welcome", "DefaultFont");

            // Here the mesh gets a real newline between the two lines, and with no U flag the case
            // is kept.
            Assert.Equal("Hello\nWorld", text.GetComponent<TextMesh>().text);
            Assert.NotNull(text.GetComponent<MeshRenderer>());
            // A font size of 150 becomes a uniform scale of 1.5, that is size divided by 100.
            Assert.Equal(new Vector3(1.5f, 1.5f, 1.5f), text.transform.localScale);
        }

        [Fact]
        public void LocalizationIOS_AsksTheNativeBindingForTheLanguageCode()
        {
            StandIn.Reset();
            // The translator then reads the project's own fr.lproj, so the expected text and the
            // size of 90 come from that file.
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", null);   // the shipped data/fr.lproj
            ILocalization locale = new LocalizationIOS("French");

            StringSizePair text = locale.TranslateText("Main_Menu");
            Assert.Equal("Menu principal", text.str);
            Assert.Equal(90, text.fontSize);
            // An unknown id comes back as the bare id, without the 'ID : ' prefix that
            // LocalizationManager adds.
            Assert.Equal("NoSuchId", locale.TranslateText("NoSuchId").str);
        }

        [Fact]
        public void LocaleMaterial_PutsTheTextureOfTheSavedLanguage()
        {
            StandIn.Reset();
            SaveGameGlobals.Instance.Language = "French";
            GameObject sign = new GameObject("Sign", typeof(MeshRenderer));
            // While the object is inactive, Unity runs nothing on the added component, so both
            // textures are assigned before it wakes.
            sign.SetActive(false);
            LocaleMaterial locale = sign.AddComponent<LocaleMaterial>();
            locale.EnglishTexture = new Texture2D(2, 2);
            locale.FrenchTexture = new Texture2D(2, 2);
            sign.SetActive(true);

            // One frame lets the component apply the texture picked from the saved language.
            StandIn.Step();

            Assert.Same(locale.FrenchTexture, sign.GetComponent<MeshRenderer>().material.mainTexture);
        }

        [Fact]
        public void ExternalData_LoadsTextAndTexturesFromThePlatformFolder()
        {
            StandIn.Reset();
            Environment.SetEnvironmentVariable("UNITY_PLATFORM", "OSXPlayer");
            Assert.Equal("file://" + mData + "/Data", ExternalData.ExternalDataPath);
            Write("Data/notes.txt", "first line");
            // Only the start of a PNG file is written; the test checks the width and height the
            // loader reports from it.
            byte[] png = { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 0, 4, 0, 0, 0, 8 };
            File.WriteAllBytes(Path.Combine(mData, "Data/pic.png"), png);

            Assert.Equal("first line", ExternalData.LoadTextFromExternalData("notes.txt"));
            Texture pic = ExternalData.LoadTextureFromExternalData("pic.png");
            Assert.Equal(4, pic.width);
            Assert.Equal(8, pic.height);
            // A missing file gives null instead of text.
            Assert.Null(ExternalData.LoadTextFromExternalData("missing.txt"));
        }
    }
}
