using UnityEngine;
using Xunit;

public class SmokeTest : GameTest
{
	[Fact]
	public void DataCarrierSaves ()
	{
		DataCarrier data = MakeDataCarrier();
		data.luckyCoin = 3;
		data.StoreData(DataCarrier.Category.PlayerData);
		Restart();
		Assert.Equal(3, MakeDataCarrier().luckyCoin);
		AssertNoErrors();
	}
}
