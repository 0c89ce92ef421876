/*
 * Checks that booting on a new empty data folder yields PlayerData with pond and factory at level
 * 1.
 */
using Xunit;

namespace Game.Tests
{
    public class BootTests
    {
        [Fact]
        public void AFreshBootStartsFromTheDefaultSave()
        {
            GameBoot.Boot();
            var pd = GameBoot.PD;
            Assert.NotNull(pd);
            Assert.Equal(1, pd.fishPondLevel.value);
            Assert.Equal(1, pd.FactoryLv.value);
        }
    }
}
