/*
 * Holds the slots recorded per wizard step for one joystick and writes them into Settings. Each
 * slot is read as an axis index followed by two recorded values. By Kind, Apply fills either the
 * fields Curves reads for Status.Option1 or the button and axis bindings, and then may rebuild the
 * override table from StatTables. Context must be set and Slots filled before Apply is called.
 */
using System.Collections.Generic;
using System.Linq;

namespace App.Controls;

internal sealed class Profile
{
    public JoystickInfo Context;

    public int GetFirstValue(WizardStep step)
    {
        if (!this.Slots.ContainsKey(step))
        {
            return -1;
        }

        return Slots[step][0];
    }

    public void Apply(Settings settings)
    {
        // True when the stored device and kind already match this profile. It must be read before
        // the next lines overwrite those fields.
        bool profileChanged = settings.OriginX == Context.ManufacturerId && settings.OriginY == Context.ProductId && settings.Layout == Kind;
        settings.OriginX = Context.ManufacturerId;
        settings.OriginY = Context.ProductId;
        settings.Notes = Context.ProductName;
        settings.Layout = Kind;
        if (Kind == Status.Option1)
        {
            // Option0, Option1 and Option2 must be recorded for this kind, or the dictionary
            // indexer throws KeyNotFoundException. RegionFlag inverts the position score when the
            // second recorded value exceeds the first.
            int[] steering = this.Slots[WizardStep.Option0];
            settings.RegionStart = steering[0];
            settings.RegionMid = Context.AxisMin[steering[0]];
            settings.RegionEnd = Context.AxisMax[steering[0]];
            settings.RegionFlag = steering[2] > steering[1];

            int[] rightTrigger = this.Slots[WizardStep.Option1];
            settings.PointFirst = rightTrigger[0];
            settings.PointSecond = rightTrigger[1];
            settings.PointThird = rightTrigger[2];

            int[] leftTrigger = this.Slots[WizardStep.Option2];
            settings.SegmentStart = leftTrigger[0];
            settings.SegmentMid = leftTrigger[1];
            settings.SegmentEnd = leftTrigger[2];

            if (this.Slots.TryGetValue(WizardStep.Option3, out int[] leftBumper))
            {
                settings.AnchorFirst = leftBumper[0]; settings.AnchorSecond = leftBumper[1]; settings.AnchorThird = leftBumper[2];
            }
            else
            {
                // -1 makes Curves.ScoreTertiary return 0, so a skipped optional step has no
                // effect.
                settings.AnchorFirst = -1;
            }
        }
        else
        {
            settings.RegionOne = this.BuildButtonBinding(WizardStep.Option4, false);
            settings.RegionTwo = this.BuildButtonBinding(WizardStep.Option5, true);
            settings.RegionThree = this.BuildButtonBinding(WizardStep.Option6, false);
            settings.RegionFour = this.BuildButtonBinding(WizardStep.Option7, true);
            settings.PrimaryBand = this.BuildAxisBinding(WizardStep.Option8);
            settings.SecondaryBand = this.BuildAxisBinding(WizardStep.Option9);
        }

        settings.ShowDebugMarks = true;
        // Rebuild the overrides when the device or kind changed, or when they are all empty.
        bool overridesEmpty = settings.Overrides.All(m => m.All(isOn => isOn == 0));
        if (!profileChanged || overridesEmpty)
        {
            // Passed as the compact flag. When it is true, BuildTableWithFlag leaves the Option0
            // and Option1 channels unmapped in zones Option3 and Option4.
            bool hasTriggerButtons = Kind == Status.Option1 ||
                                     (this.Slots.ContainsKey(WizardStep.Option8) && this.Slots.ContainsKey(WizardStep.Option9));
            settings.Overrides = StatTables.BuildTableWithFlag(StatTables.ResolveZone(Context.ManufacturerId, Context.ProductId), hasTriggerButtons);
        }
    }

    private ButtonBinding BuildButtonBinding(WizardStep step, bool reversed)
    {
        if (!this.Slots.TryGetValue(step, out int[] slot))
        {
            // A missing step gives the default binding instead of throwing.
            return ButtonBinding.CreateDefault();
        }

        // Inverted follows the slot comparison when reversed is true and its negation otherwise.
        // Control and Limit come from the context's range for that axis.
        bool inverted = slot[2] > slot[1];
        return new()
        {
            Device = slot[0],
            Control = Context.AxisMin[slot[0]],
            Limit = Context.AxisMax[slot[0]],
            Inverted = (reversed ? inverted : !inverted)
        };
    }

    private AxisBinding BuildAxisBinding(WizardStep step)
    {
        if (!this.Slots.TryGetValue(step, out int[] slot))
        {
            return AxisBinding.CreateDefault();
        }

        // Index and Offset keep the raw recorded values, which Curves.ScoreFromStep passes to
        // Interpolate as min and max.
        return new()
        {
            Device = slot[0],
            Index = slot[1],
            Offset = slot[2],
        };
    }

    public Status Kind = Status.Option1;
    public readonly Dictionary<WizardStep, int[]> Slots = new Dictionary<WizardStep, int[]>();
}
