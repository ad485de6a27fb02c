/*
 * Checks profile storage and key tables. It tests a full round trip through Serialize and Parse,
 * the contents of the built-in layouts, and the helpers that create, deep-clone and compare
 * tables. It also tests binding parsing, cleaning of names for files and prompts, and which key
 * codes capture may bind.
 */
using App;
using Xunit;

public class KeyProfileTests
{
    [Fact]
    public void ASavedProfileReadsBackWhole()
    {
        var profile = new KeyProfile { ProfileName = "Rally", Notes = "two\nlines", Bindings = KeyLayouts.GetDefaultLayout().Bindings };
        // The layout's table is cloned before row 20 is changed, so the shared built-in table that
        // the other tests read stays untouched.
        profile.Bindings = KeyProfile.CloneTable(profile.Bindings);
        profile.Bindings[20][0] = KeyNames.WheelUp;

        KeyProfile read = KeyProfile.Parse(profile.Serialize(), "file-name");

        Assert.Equal("Rally", read.ProfileName);
        // The newline in Notes comes back as a space, so notes are kept on a single line.
        Assert.Equal("two lines", read.Notes);
        Assert.True(KeyProfile.TablesEqual(profile.Bindings, read.Bindings));
        // When the text has no ProfileName entry, Parse falls back to the name passed as its
        // second argument.
        Assert.Equal("file-name", KeyProfile.Parse("Notes=x\nAccelerate=87", "file-name").ProfileName);
    }

    [Fact]
    public void TheBuiltInLayoutsHoldTheirTables()
    {
        int[][] wasd = KeyLayouts.GetDefaultLayout().Bindings;
        Assert.Equal(new[] { 87, 1 }, wasd[0]);    // W and the left mouse button accelerate
        Assert.Equal(new[] { 65, 0 }, wasd[2]);    // A steers left
        Assert.Equal(new[] { 0, 0 }, wasd[20]);    // left stick Y is left unbound
        Assert.Equal(new[] { 98, 69 }, KeyLayouts.Layouts[1].Bindings[19]);
        Assert.Equal(new[] { 38, 1 }, KeyLayouts.Layouts[2].Bindings[0]);
        // Every built-in layout reports IsDefault, and a layout name that is not known makes
        // BuildBindings return null.
        Assert.All(KeyLayouts.Layouts, layout => Assert.True(layout.IsDefault));
        Assert.Null(KeyLayouts.BuildBindings("no such layout"));
    }

    [Fact]
    public void TablesEqualComparesEveryCode()
    {
        int[][] a = KeyProfile.CreateTable();
        int[][] b = KeyProfile.CloneTable(a);
        Assert.True(KeyProfile.TablesEqual(a, b));
        b[24][1] = 9;
        Assert.False(KeyProfile.TablesEqual(a, b));
        Assert.Equal(0, a[24][1]);   // the clone is deep
        Assert.False(KeyProfile.TablesEqual(a, null));
        // A null table and a table with the wrong number of rows both compare unequal, rather than
        // throwing.
        Assert.False(KeyProfile.TablesEqual(a, new int[3][]));
    }

    [Fact]
    public void TryParseBindingKeepsOnlyValidCodes()
    {
        int[][] table = KeyProfile.CreateTable();
        table[4][1] = 13;
        // The name matches regardless of case. Of the listed values, only 32 and 4098 end up in
        // the row: the leading entries, the repeated 32 and the trailing 9 are dropped. The 13 set
        // beforehand is replaced.
        Assert.True(KeyProfile.TryParseBinding("buttona", "x, 0, 300, 32, 32, 4098, 9", table));
        Assert.Equal(new[] { 32, 4098 }, table[4]);
        // An empty value still counts as success and clears both codes in the row.
        Assert.True(KeyProfile.TryParseBinding("ButtonA", "", table));
        Assert.Equal(new[] { 0, 0 }, table[4]);
        // A name that is not a binding makes TryParseBinding return false.
        Assert.False(KeyProfile.TryParseBinding("Volume", "5", table));
    }

    [Fact]
    public void NamesAreCleanedForTheFileAndThePrompt()
    {
        // Surrounding spaces, the newline and the control character are all removed, and the two
        // parts of the name are joined.
        Assert.Equal("Mycar", KeyProfile.SanitizeName("  My\ncar\u0001 "));
        // Each of the characters / : * ? becomes an underscore, and the trailing dot and space are
        // dropped before the suffix from GetText180 is added; a name made only of dots becomes
        // "profile".
        Assert.Equal("a_b_c_d_ e" + Localization.StringTable.GetText180(), KeyProfile.MakeSafeFileName("a/b:c*d? e. "));
        Assert.Equal("profile" + Localization.StringTable.GetText180(), KeyProfile.MakeSafeFileName("..."));
    }

    [Fact]
    public void CaptureBindsKeysButNotTheHotkeysOrGenericModifiers()
    {
        Assert.True(KeyNames.IsControlKey(87));     // W
        Assert.True(KeyNames.IsControlKey(1));      // left mouse button
        Assert.True(KeyNames.IsControlKey(160));    // left Shift
        Assert.True(KeyNames.IsControlKey(115));    // F4
        Assert.False(KeyNames.IsControlKey(116));   // F5..F9 are the mapping loop's hotkeys
        Assert.False(KeyNames.IsControlKey(120));
        Assert.False(KeyNames.IsControlKey(16));    // generic Shift: the left or right code binds
        Assert.False(KeyNames.IsControlKey(7));     // no such key
        Assert.False(KeyNames.IsControlKey(KeyNames.WheelUp));
    }
}
