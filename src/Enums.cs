namespace App
{
    // A pad channel; (int)channel indexes the 25-row binding tables.
    internal enum Channel
    {
        Option0 = 0,
        Option1 = 1,
        Option2 = 2,
        Option3 = 3,
        Option4 = 4,
        Option5 = 5,
        Option6 = 6,
        Option7 = 7,
        Option8 = 8,
        Option9 = 9,
        Option10 = 10,
        Option11 = 11,
        Option12 = 12,
        Option13 = 13,
        Option14 = 14,
        Option15 = 15,
        Option16 = 16,
        Option17 = 17,
        Option18 = 18,
        Option19 = 19,
        Option20 = 20,
        Option21 = 21,
        Option22 = 22,
        Option23 = 23,
        Option24 = 24
    }

    // A device zone (StatTables.ResolveZone).
    public enum Flag
    {
        Option0 = 0,
        Option1 = 1,
        Option2 = 2,
        Option3 = 3,
        Option4 = 4
    }

    // The badge of an evaluated state; Option0 shows none.
    public enum Tier
    {
        Option0 = 0,
        Option1 = 1,
        Option2 = 2
    }

    // A part of the pad picture; Option0 is no part.
    internal enum Stage
    {
        Option0 = 0,
        Option1 = 1,
        Option2 = 2,
        Option3 = 3,
        Option4 = 4,
        Option5 = 5,
        Option6 = 6,
        Option7 = 7,
        Option8 = 8,
        Option9 = 9,
        Option10 = 10,
        Option11 = 11,
        Option12 = 12,
        Option13 = 13,
        Option14 = 14,
        Option15 = 15,
        Option16 = 16,
        Option17 = 17
    }

    // A font weight of FontCache.
    internal enum Grade
    {
        Option0 = 0,
        Option1 = 1,
        Option2 = 2,
        Option3 = 3,
        Option4 = 4,
        Option5 = 5,
        Option6 = 6
    }

    // Text alignment: Option0 left, Option1 centre.
    internal enum Kind
    {
        Option0 = 0,
        Option1 = 1
    }

    // A TextButton style.
    internal enum Phase
    {
        Option0 = 0,
        Option1 = 1,
        Option2 = 2,
        Option3 = 3,
        Option4 = 4,
        Option5 = 5,
        Option6 = 6,
        Option7 = 7,
        Option8 = 8,
        Option9 = 9,
        Option10 = 10
    }

    // Pad connection: Option0 connected, Option1 bus missing or version mismatch, Option2 any other failure.
    internal enum Mode
    {
        Option0 = 0,
        Option1 = 1,
        Option2 = 2
    }

    // Overlay detail level, from Settings.Quality.
    internal enum Rank
    {
        Option0 = 0,
        Option1 = 1,
        Option2 = 2,
        Option3 = 3
    }
}

namespace App.Controls
{
    // Device kind: Option0 unresolved, Option1 standard, Option2 extended.
    public enum Status
    {
        Option0 = 0,
        Option1 = 1,
        Option2 = 2
    }

    // A wizard step: standard steps Option0..Option3, extended Option4..Option9.
    internal enum WizardStep
    {
        Option0 = 0,
        Option1 = 1,
        Option2 = 2,
        Option3 = 3,
        Option4 = 4,
        Option5 = 5,
        Option6 = 6,
        Option7 = 7,
        Option8 = 8,
        Option9 = 9
    }
}
