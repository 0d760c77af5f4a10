// Stand-in for the Soomla store, a billing service that is not rebuilt: only the members that the
// game's scripts call. It answers unpaid: no purchase goes through and no balance is ever raised.
using System;
using System.Collections.Generic;
using Soomla.Example;

namespace Soomla
{
    public class VirtualCurrencyPack
    {
        public string ItemId;
    }

    public static class StoreController
    {
        public static void Initialize(MuffinRushAssets storeAssets)
        {
            ExampleLocalStoreInfo.VirtualCurrencyPacks = new List<VirtualCurrencyPack>(storeAssets.GetCurrencyPacks());
        }

        public static void StartIabServiceInBg()
        {
            Console.WriteLine("store: billing service started");
        }

        public static void StopIabServiceInBg()
        {
            Console.WriteLine("store: billing service stopped");
        }
    }

    public static class StoreInventory
    {
        public static void BuyItem(string itemId)
        {
            Console.WriteLine("store: the purchase of " + itemId + " did not go through");
        }
    }
}

namespace Soomla.Example
{
    public static class ExampleLocalStoreInfo
    {
        /// <summary>Stays 0: only a test's own call sets it.</summary>
        public static int CurrencyBalance;
        public static List<VirtualCurrencyPack> VirtualCurrencyPacks = new List<VirtualCurrencyPack>();
    }

    public class ExampleEventHandler
    {
    }

    public class MuffinRushAssets
    {
        /// <summary>One currency pack: the full-version unlock.</summary>
        public VirtualCurrencyPack[] GetCurrencyPacks()
        {
            return new VirtualCurrencyPack[] { new VirtualCurrencyPack { ItemId = "full_version_unlock" } };
        }
    }
}
