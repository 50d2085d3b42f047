/*
 * Issue 6, the store, in the example's Milkman scene: flux buys an upgrade, a dark token converts
 * to flux, the billing stand-in refuses cash, and a paid transaction grants its tokens. Buttons
 * are clicked as NGUI would; the counts are read from the store and from its labels.
 */
using UnityEngine;
using Xunit;

public class StoreTests {
	static void Open(int tokens, int flux) {
		Host.Reset(null, 1);
		DTCurrency.DarkTokenQty = tokens;
		DTCurrency.FluxCubeQty = flux;
		Host.RegisterScene("Milkman", Scenes.Milkman);
		Host.LoadScene("Milkman");
		Host.Step();
	}

	[Fact]
	public void FluxBuysAnUpgrade() {
		Open(0, 250);
		Assert.Equal("250", Scenes.Text("fluxCubeLabel"));
		Host.Click(Scenes.Find("BuyVacuutronUpgrade"));
		Assert.Equal(2, PurchaseStorage.VacuutronLevel);
		Assert.Equal(50, DTCurrency.FluxCubeQty);
		Assert.Equal("50", Scenes.Text("fluxCubeLabel"));
	}

	[Fact]
	public void TooLittleFluxBuysNothing() {
		Open(0, 150);
		Host.Click(Scenes.Find("BuyVacuutronUpgrade"));
		Assert.Equal(1, PurchaseStorage.VacuutronLevel);
		Assert.Equal(150, DTCurrency.FluxCubeQty);
	}

	[Fact]
	public void ATokenConvertsToFlux() {
		Open(1, 30);
		Host.Click(Scenes.Find("ConvertToFlux"));
		Assert.Equal(0, DTCurrency.DarkTokenQty);
		Assert.Equal(130, DTCurrency.FluxCubeQty);
		Assert.Equal("0", Scenes.Text("darkTokenLabel"));
		Assert.Equal("130", Scenes.Text("fluxCubeLabel"));
	}

	[Fact]
	public void NoTokenConvertsToNothing() {
		Open(0, 30);
		Host.Click(Scenes.Find("ConvertToFlux"));
		Assert.Equal(30, DTCurrency.FluxCubeQty);
	}

	[Fact]
	public void TheStoreRefusesCash() {
		Open(0, 0);
		Host.Click(Scenes.Find("Buy_bux1000"));
		Assert.False(DTPurchasesMono.StoreKitReady);
		Assert.Equal(0, DTCurrency.DarkTokenQty);
	}

	[Fact]
	public void APaidTransactionGrantsItsTokens() {
		Open(1, 0);
		Scenes.Find("Purchases").GetComponent<DTPurchasesMono>().PurchaseSuccessful(new StoreKitTransaction { productIdentifier = "_bux5000" });
		Assert.Equal(26, DTCurrency.DarkTokenQty);
		Assert.Equal("26", Scenes.Text("darkTokenLabel"));
	}
}
