using Xunit;

// The survival doors' colour table: entries in the order added, a key holding several values.
public class CustomKeyValueTableTests
{
	[Fact]
	public void FindsTheKeyOfAValueAmongRepeatedKeys()
	{
		CustomKeyValueTable<DoorColor, int> table = new CustomKeyValueTable<DoorColor, int>();
		table.Add(DoorColor.COLOR_RED, 0);
		table.Add(DoorColor.COLOR_RED, 3);
		table.Add(DoorColor.COLOR_BLUE, 1);

		Assert.Equal(DoorColor.COLOR_RED, table.GetKeyFromValue(3));
		Assert.Equal(DoorColor.COLOR_BLUE, table.GetKeyFromValue(1));
		Assert.True(table.HasValue(0));
		Assert.False(table.HasValue(2));
	}
}
