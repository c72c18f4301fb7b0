/*
 * xUnit tests that drive the game's main window the way a player does. Each test builds a shown
 * TestForm, starts games through the new-game button and sends keys to the form's key handler.
 * Private fields (the Jeu object, the move-count label and the timer bar) are read by reflection,
 * and branches are enqueued straight into the tree to set up collisions. Message boxes raised
 * during an action are captured and closed by a timer in Messages, so the test goes on instead of
 * waiting on them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace TimberMan.Tests
{
    /// <summary>The main window, with its key handler reachable as a key press reaches it.</summary>
    class TestForm : MainForm
    {
        public TestForm()
        {
            // Showing the window puts the panel on screen, which the screen-capture test samples.
            this.Show();
        }

        public void Press(Keys k)
        {
            this.OnKeyDown(new KeyEventArgs(k));
        }

        public T Get<T>(string name)
        {
            // The field is looked up on MainForm, not on TestForm, because private fields are not
            // found through a subclass type; a wrong name gives a null FieldInfo and a
            // NullReferenceException here.
            return (T)typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this);
        }

        public Jeu Jeu => this.Get<Jeu>("j");
        public string Count => this.Get<Label>("labelNbCoups").Text;
        public ProgressBar Bar => this.Get<ProgressBar>("progressBarTimer");

        public void NewGame()
        {
            this.Get<Button>("buttonNouvellePartie").PerformClick();
        }

        /// <summary>Runs the action while a timer closes each message box it opens; returns their texts.</summary>
        public List<string> Messages(Action action)
        {
            var texts = new List<string>();
            // A Windows Forms timer ticks on the UI thread, so it still fires inside a modal
            // message box's message loop, which is what lets the action return.
            var closer = new Timer { Interval = 50 };
            closer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    // Every open form other than the main window is taken to be a message box.
                    if (!(f is MainForm))
                    {
                        // Mono's message box draws its text itself and keeps it in a field.
                        texts.AddRange(f.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                            .Where(fi => fi.FieldType == typeof(string)).Select(fi => (string)fi.GetValue(f)).Where(t => t != null && t.EndsWith("!")));
                        // Closing the box ends its modal loop so the blocked call inside action
                        // can continue.
                        f.Close();
                    }
                }
            };
            closer.Start();
            action();
            // Disposing stops the timer once action has returned, so later tests are not affected.
            closer.Dispose();
            return texts;
        }
    }

    public class GameTests : IDisposable
    {
        private readonly TestForm form;

        public GameTests()
        {
            // Sets the working directory so the relative path "Resources/timber-gc.png" resolves
            // next to the test binaries.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            this.form = new TestForm();
        }

        public void Dispose()
        {
            this.form.Dispose();
        }

        private void AddBranch(int cote, int position)
        {
            // The row is set directly. Together with the collision tests, this shows that row 13
            // on the woodcutter's side hits him and row 12 does not.
            var b = new Branche(cote, this.form.Jeu.gr) { position = position };
            this.form.Jeu.ar.qBranche.Enqueue(b);
        }

        [Fact]
        public void StartBuildsTheWindowWithItsBackground()
        {
            Assert.NotNull(this.form.Get<Panel>("panel1").BackgroundImage);
        }

        [Fact]
        public void NewGameResetsCountAndBar()
        {
            this.form.NewGame();
            this.form.Bar.Value = 40;
            // A second new game must undo the bar drop to 40 and restart the count at "0".
            this.form.NewGame();

            Assert.Equal("0", this.form.Count);
            Assert.Equal(100, this.form.Bar.Value);
            this.form.Press(Keys.Q);
            Assert.Equal("1", this.form.Count);
        }

        [Fact]
        public void ChopDropsTheTreeAndFillsTheBar()
        {
            this.form.NewGame();
            this.form.Press(Keys.Q);
            // Q puts the woodcutter on side 0, and D puts him on side 1.
            Assert.Equal(0, this.form.Jeu.buch.cote);
            // The chop pose, 100 wide from x=80 and y=433, stays on screen past the 67 wide standing one.
            using (var pose = new Bitmap("Resources/timber-gc.png"))
            using (var shot = new Bitmap(1, 1))
            using (var g = Graphics.FromImage(shot))
            {
                // The sampled panel point is the pose pixel (90, 47) shifted by the pose origin:
                // 80+90=170 and 433+47=480. The standing pose would end at x=147.
                g.CopyFromScreen(this.form.Get<Panel>("panel1").PointToScreen(new Point(170, 480)), Point.Empty, new Size(1, 1));
                Assert.Equal(pose.GetPixel(90, 47).ToArgb(), shot.GetPixel(0, 0).ToArgb());
            }
            // The first chop starts the countdown timer.
            Assert.True(this.form.Get<Timer>("timerProgressbar").Enabled);
            var before = this.form.Jeu.ar.qBranche.Select(b => b.position).ToList();

            this.form.Bar.Value = 50;
            this.form.Press(Keys.D);
            Assert.Equal("2", this.form.Count);
            Assert.Equal(1, this.form.Jeu.buch.cote);
            // Each chop adds 2 to the bar, so 50 becomes 52.
            Assert.Equal(52, this.form.Bar.Value);
            var after = this.form.Jeu.ar.qBranche.Select(b => b.position).ToList();
            // A chop moves every branch down one row and appends a new one at row 0.
            Assert.Equal(before.Select(p => p + 1).Concat(new[] { 0 }), after);

            this.form.Bar.Value = 99;
            this.form.Press(Keys.D);
            // The bar is capped, so 99 plus 2 gives 100.
            Assert.Equal(100, this.form.Bar.Value);
        }

        [Fact]
        public void BranchOnTheWoodcuttersSideEndsTheGame()
        {
            this.form.NewGame();
            this.AddBranch(0, 13);

            // Row 13 on side 0 plus a Q press is a collision. The chop itself still counts, so the
            // count is 1.
            Assert.Equal(new[] { "Vous avez percuté une branche !" }, this.form.Messages(() => this.form.Press(Keys.Q)));
            Assert.False(this.form.Jeu.started);
            this.form.Press(Keys.D);
            // Once the game has stopped, the D press is ignored.
            Assert.Equal("1", this.form.Count);
        }

        [Fact]
        public void EmptyBarEndsTheGame()
        {
            this.form.NewGame();
            this.form.Press(Keys.Q);
            this.form.Bar.Value = 3;

            var texts = this.form.Messages(() =>
            {
                // Pumps messages for at most 100 × 20 ms, about 2 s, so that timer ticks can drain
                // the bar from 3.
                for (int i = 0; i < 100 && this.form.Jeu.started; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }
            });

            Assert.Equal(new[] { "Le temps est écoulé !" }, texts);
            Assert.Equal(0, this.form.Bar.Value);
            Assert.False(this.form.Get<Timer>("timerProgressbar").Enabled);
            this.form.Press(Keys.Q);
            Assert.Equal("1", this.form.Count);
        }

        [Fact]
        public void KeysAreIgnoredBeforeAGameAndOtherKeysAlways()
        {
            this.form.Press(Keys.Q);
            // Before the first game Jeu is null, and a key press must not throw.
            Assert.Null(this.form.Jeu);

            this.form.NewGame();
            this.form.Press(Keys.S);
            Assert.Equal("0", this.form.Count);
        }

        [Fact]
        public void TreeKeepsSixteenRowsAndNoTwoBranchesTouch()
        {
            this.form.NewGame();
            for (int i = 0; i < 40; i++)
            {
                this.form.Jeu.ar.AjouterBranche();
                var last = this.form.Jeu.ar.qBranche.Skip(this.form.Jeu.ar.qBranche.Count - 2).ToList();
                // The two newest rows never both have a cote below 2.
                Assert.False(last.Count == 2 && last[0].cote < 2 && last[1].cote < 2);
                // A new Random is seeded from the clock, so rows drawn apart in time differ.
                System.Threading.Thread.Sleep(2);
            }

            // After 40 additions the queue still holds 16 rows, so adding also drops one.
            Assert.Equal(16, this.form.Jeu.ar.qBranche.Count);
        }

        [Fact]
        public void BranchOnTheOtherSideOrAboveRowFourteenIsSafe()
        {
            this.form.NewGame();
            this.AddBranch(1, 13);
            // Side 1 at row 13 and side 0 at row 12 are both safe for a Q press.
            this.AddBranch(0, 12);

            Assert.Empty(this.form.Messages(() => this.form.Press(Keys.Q)));
            Assert.True(this.form.Jeu.started);
        }
    }
}
