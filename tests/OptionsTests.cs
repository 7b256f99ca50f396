/*
 * Checks that option objects keep their values outside the instance: a second instance sees what
 * the first set, even when it was created before the change. It also checks the autostart entry in
 * the current user's Run key, and that every browser flag starts on and can be changed without
 * touching the others.
 */
using System;
using System.Reflection;
using Microsoft.Win32;
using Options;
using Xunit;

namespace Tests
{
    public class OptionsTests : TraceTest
    {
        [Fact]
        public void GeneralOptionsReadTheirDefaultsAndKeepWhatIsSet()
        {
            CCleanOptions options = new CCleanOptions();
            // The defaults are shutdown cleaning and the panic key on, the other keys off, wipe
            // method 0 and wipe count 1.
            Assert.True(options.CleanOnWindowsShutdown);
            Assert.True(options.PanicKeyEnabled);
            Assert.False(options.SafePanicKeyEnabled);
            Assert.False(options.CleanBrowsersKeyEnabled);
            Assert.False(options.CleanWindowsKeyEnabled);
            Assert.Equal(0, options.WipeMethod);
            Assert.Equal(1, options.WipeCount);

            options.CleanOnWindowsShutdown = false;
            options.PanicKeyEnabled = false;
            options.SafePanicKeyEnabled = true;
            options.CleanBrowsersKeyEnabled = true;
            options.CleanWindowsKeyEnabled = true;
            options.WipeMethod = 2;
            options.WipeCount = 3;
            // A new instance reading the changed values shows that the setters store them beyond
            // the instance itself.
            CCleanOptions reread = new CCleanOptions();
            Assert.False(reread.CleanOnWindowsShutdown);
            Assert.False(reread.PanicKeyEnabled);
            Assert.True(reread.SafePanicKeyEnabled);
            Assert.True(reread.CleanBrowsersKeyEnabled);
            Assert.True(reread.CleanWindowsKeyEnabled);
            Assert.Equal(2, reread.WipeMethod);
            Assert.Equal(3, reread.WipeCount);

            options.CleanOnWindowsShutdown = true;
            options.PanicKeyEnabled = true;
            options.SafePanicKeyEnabled = false;
            options.CleanBrowsersKeyEnabled = false;
            options.CleanWindowsKeyEnabled = false;
            // reread was built before these changes, so its getters must fetch the stored value on
            // every read.
            Assert.True(reread.CleanOnWindowsShutdown);
            Assert.True(reread.PanicKeyEnabled);
            Assert.False(reread.SafePanicKeyEnabled);
            Assert.False(reread.CleanBrowsersKeyEnabled);
            Assert.False(reread.CleanWindowsKeyEnabled);
        }

        [Fact]
        public void AutoStartKeepsTheEntryAssemblyInTheRunKey()
        {
            CCleanOptions options = new CCleanOptions();
            options.AutoStart = true;
            // Without an existing Run key the setter does nothing: the key is not created and the
            // getter stays false.
            Assert.False(options.AutoStart);
            Assert.Null(Registry.CurrentUser.OpenSubKey(RunKey));

            Registry.CurrentUser.CreateSubKey(RunKey).Close();
            options.AutoStart = true;
            Assert.True(options.AutoStart);
            // The value is named PrivCare and holds the entry assembly's full path.
            using (RegistryKey run = Registry.CurrentUser.OpenSubKey(RunKey))
                Assert.Equal(Assembly.GetEntryAssembly().Location, run.GetValue("PrivCare"));

            // Turning autostart off removes the value but keeps the Run key, since run is opened
            // and read below.
            options.AutoStart = false;
            Assert.False(options.AutoStart);
            using (RegistryKey run = Registry.CurrentUser.OpenSubKey(RunKey))
                Assert.Null(run.GetValue("PrivCare"));
        }

        [Theory]
        [InlineData(typeof(CExplorerOptions))]
        [InlineData(typeof(CFirefoxOptions))]
        [InlineData(typeof(CNavigatorOptions))]
        [InlineData(typeof(COperaOptions))]
        [InlineData(typeof(CSafariOptions))]
        public void EachBrowserFlagStartsOnAndKeepsItsOwnValue(Type type)
        {
            IBrowserOptions options = (IBrowserOptions)Activator.CreateInstance(type);
            // Reflection picks up every property of the interface, so each must be a bool with a
            // setter.
            PropertyInfo[] flags = typeof(IBrowserOptions).GetProperties();
            // The false pass leaves every flag off, which is the starting state the true pass
            // expects. Each flag must read !value until it is set.
            foreach (bool value in new[] { false, true })
            {
                for (int i = 0; i < flags.Length; i++)
                {
                    Assert.Equal(!value, (bool)flags[i].GetValue(options));
                    flags[i].SetValue(options, value);
                    Assert.Equal(value, (bool)flags[i].GetValue(options));
                    // The flags after this one still hold what they held.
                    for (int j = i + 1; j < flags.Length; j++)
                        Assert.Equal(!value, (bool)flags[j].GetValue(options));
                }
            }
        }
    }
}
