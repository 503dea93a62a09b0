/*
 * Checks IniFile's read, write, strict read, boolean read and delete-all calls against an empty
 * temp file.
 */
using System;
using System.IO;
using PlusWorkflowModule.Control;
using Xunit;

namespace PlusWorkflowModule.Tests
{
    public class IniFileTests
    {
        /// <summary>
        /// GetTempFileName creates an empty file, and xUnit builds a new instance per test, so each
        /// test starts from its own blank file.
        /// </summary>
        private readonly IniFile ini = new IniFile(Path.GetTempFileName());

        [Fact]
        public void WrittenValueIsReadBack()
        {
            ini.IniWriteValue("NrSprawy", "wartosc", "A1");
            Assert.Equal("A1", ini.IniReadValue("NrSprawy", "wartosc"));
        }

        [Fact]
        public void SafeReadOfMissingKeyThrowsTheModulesMessage()
        {
            // The strict read throws a plain Exception whose message names the key and section.
            Exception ex = Assert.Throws<Exception>(() => ini.IniSafeReadValue("DocumentIndexMover", "nazwaIndeksu"));
            Assert.Equal("Błąd odczytu pliku konfiguracyjnego. Brak wartości dla klucza \"nazwaIndeksu\" w sekcji \"DocumentIndexMover\".", ex.Message);
        }

        [Fact]
        public void BoolIsTrueOnlyForLowerCaseTrue()
        {
            // Only the exact text true reads as true; the capitalised True reads as false.
            ini.IniWriteValue("S", "lower", "true");
            ini.IniWriteValue("S", "upper", "True");
            Assert.True(ini.IniReadBoolValue("S", "lower"));
            Assert.False(ini.IniReadBoolValue("S", "upper"));
        }

        [Fact]
        public void DeleteAllLeavesTheFileEmpty()
        {
            ini.IniWriteValue("NrSprawy", "wartosc", "A1");
            ini.IniDeleteAll();
            Assert.Equal("", File.ReadAllText(ini.Path));
        }
    }
}
