/*
 * Tests drive the fare program end to end through its window. The constructor starts
 * _SmallBasicProgram._Main on an STA thread, takes the first open form as its window and waits
 * until that thread runs its message loop. Tests then act only through window.Invoke: they raise
 * mouse-down on controls found by their text and read back a '|'-joined snapshot of every control.
 * Dispose closes the window if the program still runs and then joins its thread.
 */
using System.Linq;

// Each test runs _Main on a thread of its own and acts on the window's thread as a user would.
public sealed class FareWindowTests : System.IDisposable
{
    /// <summary>
    /// The window as set up, in the order Press reports it: two picture bounds, the label, three
    /// unticked boxes, four empty outputs (seat, movie, meal and thanks at indexes 6 to 9) and
    /// three buttons.
    /// </summary>
    private const string Opened = "{X=375,Y=10,Width=200,Height=125}|{X=375,Y=130,Width=200,Height=160}|Select Fare type:|"
        + "First class False|Business class False|Economy class False|||||Get fare details|Clear|Close";

    private readonly System.Threading.Thread program = new System.Threading.Thread(_SmallBasicProgram._Main);
    private readonly System.Windows.Forms.Form window;

    public FareWindowTests()
    {
        // Windows Forms and its modal dialogs expect their thread in a single-threaded apartment,
        // as Main's STAThread attribute gives the real start.
        program.SetApartmentState(System.Threading.ApartmentState.STA);
        program.Start();
        // At this point the program's window is the only open form, so any form matches.
        window = Open(form => true);

        // Set-up is done once the window's thread runs its event loop.
        System.Threading.SpinWait.SpinUntil(() => (bool)window.Invoke(new System.Func<bool>(() => System.Windows.Forms.Application.MessageLoop)), 10000);
    }

    [Xunit.Fact]
    public void StartShowsTheFareWindow()
    {
        // Press with no names presses nothing and only takes the snapshot.
        Xunit.Assert.Equal("Fly the friendly skies! {Width=625, Height=500} Color [SkyBlue] Color [Black] " + Opened,
            string.Join(" ", window.Text, window.ClientSize, window.BackColor, window.ForeColor, Press()));
    }

    [Xunit.Theory]
    [Xunit.InlineData("First class")]
    [Xunit.InlineData("Business class")]
    [Xunit.InlineData("Economy class")]
    public void TickingOneBoxUnticksTheOtherTwo(string box)
    {
        TickAllBut(box);
        // TickAllBut leaves only the named box unticked, so the press ticks it and the program
        // must untick the other two, leaving exactly one box showing True.
        Xunit.Assert.Equal(new[] { box + " True" }, Press(box).Split('|').Where(shown => shown.EndsWith("True")));
    }

    [Xunit.Theory]
    [Xunit.InlineData("First class", 1, 12, "Harry Potter and the Deathly Hallows, starring Daniel Radcliffe", "Filet mignon with truffled mushroom ragout")]
    [Xunit.InlineData("Business class", 13, 30, "Avatar, starring Sam Worthington", "Chicken cordon bleu and a baked potato")]
    [Xunit.InlineData(null, 31, 145, "Gigli, starring Ben Affleck", "A bag of peanuts")]
    public void FareDetailsFollowTheTickedClass(string box, int first, int last, string movie, string meal)
    {
        // With no box ticked, the program gives the economy details.
        if (box != null)
        {
            Press(box);
        }

        // The seat is random, so 2000 presses are needed to see every number: for economy's 115
        // seats, the chance that one is never drawn is about 115 × (114/115)^2000, roughly 3 in a
        // million.
        string[][] shown = Enumerable.Range(0, 2000).Select(i => Press("Get fare details").Split('|')).ToArray();
        // The distinct seats, sorted, must equal first..last exactly, so no seat falls outside the
        // range and none is missed.
        Xunit.Assert.Equal(Enumerable.Range(first, last - first + 1), shown.Select(each => int.Parse(each[6].Replace("Your seat number is: ", ""))).Distinct().OrderBy(seat => seat));
        Xunit.Assert.Equal(new[] { "Your movie is: " + movie, "Your meal is: " + meal, "Thank you for flying the friendly skies. Enjoy your flight!" }, shown[0].Skip(7).Take(3));
    }

    [Xunit.Fact]
    public void ClearUnticksEveryBoxAndEmptiesTheOutputs()
    {
        TickAllBut(null);
        // TickAllBut(null) ticks all three boxes, because no box text equals null.
        Xunit.Assert.Equal(Opened, Press("Get fare details", "Clear"));
    }

    [Xunit.Theory]
    [Xunit.InlineData("Yes")]
    [Xunit.InlineData("No")]
    public void CloseAsksAndEndsTheProgramOnlyOnYes(string answer)
    {
        // BeginInvoke keeps the test from blocking, because the Yes/No dialog is modal: Press does
        // not return until the dialog closes.
        window.BeginInvoke(new System.Func<string>(() => Press("Close")));
        System.Windows.Forms.Form dialog = Open(form => form != window);
        Xunit.Assert.Equal("Are you sure you want to quit?", dialog.Invoke(new System.Func<object>(() =>
        {
            dialog.Controls.OfType<System.Windows.Forms.Button>().Single(button => button.Text == answer).PerformClick();
            // The button is clicked first. The question is then read from the dialog's non-public
            // msgbox_text field.
            return dialog.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(dialog);
        })));
        // Yes should end the program and its thread within 3 s. After No the thread stays alive,
        // and Dispose closes the window instead.
        Xunit.Assert.Equal(answer == "Yes", program.Join(3000));
    }

    public void Dispose()
    {
        if (program.IsAlive)
        {
            // Forms must be touched on their own thread, and closing the window ends
            // Application.Run, which lets _Main return.
            window.Invoke(new System.Action(window.Close));
        }

        program.Join();
    }

    private static System.Windows.Forms.Form Open(System.Func<System.Windows.Forms.Form, bool> which)
    {
        System.Windows.Forms.Form found = null;
        // OpenForms is copied before filtering because the program thread can change it meanwhile.
        // After 10 s the loop gives up and returns null.
        System.Threading.SpinWait.SpinUntil(() => (found = System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().ToArray().FirstOrDefault(which)) != null, 10000);
        return found;
    }

    // Ticks the boxes but the one named, as no user could, so that a press must untick them.
    private void TickAllBut(string box)
    {
        // Setting Checked directly raises no MouseDown, so none of the program's handlers run.
        window.Invoke(new System.Action(() => window.Controls.OfType<System.Windows.Forms.CheckBox>().ToList().ForEach(each => each.Checked = each.Text != box)));
    }

    // Presses each control named, the mouse going down on it and a box then ticking, and gives each
    // picture's place, each control's text and each box's tick.
    private string Press(params string[] names)
    {
        return (string)window.Invoke(new System.Func<string>(() =>
        {
            // Single throws when no control, or more than one, has that text.
            foreach (System.Windows.Forms.Control control in names.Select(name => window.Controls.Cast<System.Windows.Forms.Control>().Single(each => each.Text == name)))
            {
                // OnMouseDown is protected, so it is called by reflection to raise the MouseDown
                // events the program registered, as a left click at 0,0 would.
                typeof(System.Windows.Forms.Control).GetMethod("OnMouseDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(control, new object[] { new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, 0, 0, 0) });
                if (control is System.Windows.Forms.CheckBox box)
                {
                    // The toggle comes after mouse-down, so the handler sees the box's old state:
                    // an unticked box reads False in the handler and then becomes True.
                    box.Checked = !box.Checked;
                }
            }

            // The snapshot follows window.Controls, which keeps the order in which controls were
            // added.
            return string.Join("|", window.Controls.Cast<System.Windows.Forms.Control>().Select(control => control is System.Windows.Forms.CheckBox ticked
                ? control.Text + " " + ticked.Checked : control is System.Windows.Forms.PictureBox ? control.Bounds.ToString() : control.Text));
        }));
    }
}
