/*
 * Holds the juice bar floor shop list that is read under the JuiceBar_FloorShop key, and cleans
 * that list up. The nested post-processor named in the property's attribute runs PostProcess on
 * the containing config. PostProcess first resolves inheriting entries against the default floor
 * table, then sets up prices on each remaining entry. Price setup falls back to coin currency when
 * the normal currency creation throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using UnityEngine;

using GalraLio.MyGym.Data;
using GalraLio.MyGym.Logic.Currencies;

namespace GalraLio.MyGym.Modules.Xmas
{
    public class  JuiceBarConfig
    {
        [Inject]
        public CurrencyFactory CurrencyFactory { get; set; }
        
        [Inject]
        public DataTables DataTables { get; set; }

        [GalraLio.MyGym.Data.RemoteConfiguration.ConfigJsonProperty(
            Key = "JuiceBar_FloorShop", PostProcessor = typeof(JuiceBarConfigsPostProcessor))]
        public InteriorShopConfig[] FloorsShop { get; set; }

        public void PostProcess()
        {
            // Floors are resolved first so that entries taken from the default table also get
            // their prices post-deserialized.
            PostProcessFloors();
            PostDeserializeCurrencies();
        }

        /// <summary>
        /// Replaces each inheriting entry with the first default floor that has the same Id; an
        /// inheriting entry whose Id the default table lacks is dropped. Order is kept.
        /// </summary>
        private void PostProcessFloors()
        {
            var floorsList = new List<InteriorShopConfig>();

            foreach (var shopConfig in FloorsShop)
            {
                if (shopConfig.InheritFromDefaultShop )
                {
                    var inherited = DataTables.FloorShop.FirstOrDefault(config => config.Id == shopConfig.Id);
                    if (inherited != null)
                    {
                        floorsList.Add(inherited);
                    }
                }
                else
                {
                    floorsList.Add(shopConfig);
                }
            }

            FloorsShop = floorsList.ToArray();
        }

        private void PostDeserializeCurrencies()
        {
            PostDeserializeConfigList(FloorsShop);
        }

        private void PostDeserializeConfigList(IEnumerable<IHasPriceConfig> configs)
        {
            foreach (var config in configs)
            {
                PostDeserializeShopConfig(config);
            }
        }

        private void PostDeserializeShopConfig(IHasPriceConfig config)
        {
            try
            {
                // The config's own currency creation is tried first; on any exception the error is
                // logged and the same price is post-deserialized again with coins.
                config.PriceConfig.PostDeserialize(CurrencyFactory.Create);
            }
            catch (Exception exception)
            {
                Debug.LogError(exception);
                config.PriceConfig.PostDeserialize(CurrencyFactory.CreateCoins);
            }
        }

        private class JuiceBarConfigsPostProcessor : GalraLio.MyGym.Data.RemoteConfiguration.IConfigPostProcessor
        {
            public void Process(object container, PropertyInfo pi)
            {
                // The cast throws InvalidCastException if the container is not a JuiceBarConfig.
                var juiceBarConfig = (JuiceBarConfig)container;
                juiceBarConfig.PostProcess();
            }
        }
    }
}
