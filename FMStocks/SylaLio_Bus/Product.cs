/*
 * Business-layer pass-through for product lookups. Each method creates a new SylaLio_DB.Product,
 * forwards its arguments to the method of the same name and returns that Recordset unchanged.
 */
using System;
using Microsoft.CSharp.RuntimeBinder;
using System.Runtime.CompilerServices;
using MigrationSupport;
using MigrationSupport.VBMissing;
using MigrationSupport.MissingMembers;
using MigrationSupport.DataLib.SqlClient;
using MigrationSupport.DataLib;
using System.Collections.Generic;
using System.Security.Cryptography;
using static MigrationSupport.GlobalMethods;
using static MigrationSupport.VB6Support;
using static MigrationSupport.DataLib.SqlClient.Database;
using static FMStocks_DB.Helpers;
using static FMStocks_DB.Constants;

namespace SylaLio_Bus
{
    public class Product 
    {
        /// <summary>
        /// Module name given to RaiseError so that reported errors identify this class.
        /// </summary>
        const string m_modName = "SylaLio_Bus.Product";

        /// <summary>
        /// GlobalException is cleared at entry and given the caught exception in the catch, before
        /// RaiseError is called.
        /// </summary>
        public Recordset FindByDescription(string Description)
        {
            Recordset rs = default;
            SylaLio_DB.Product o = default;

            try
            {
                GlobalException.Clear();

                o = new SylaLio_DB.Product();
                rs = o.FindByDescription(Description);
                o = null;
                return rs;
            }
            catch (Exception l_ex)
            {
                GlobalException.Initialize(l_ex);
                o = null;
                // The context text embeds the argument. For example, a Description of bike gives
                // FindByDescription(bike).
                FMStocks_DB.Helpers.RaiseError(m_modName, "FindByDescription(" + Description + ")");
            }

            // Reached only when the catch runs and RaiseError returns. rs is then still default,
            // because an exception from the constructor or the data call leaves it unassigned.
            return rs;
        }

        public Recordset GetBySKU(int SKU)
        {
            Recordset rs = default;
            SylaLio_DB.Product o = default;

            try
            {
                GlobalException.Clear();

                o = new SylaLio_DB.Product();
                rs = o.GetBySKU(SKU);
                o = null;
                return rs;
            }
            catch (Exception l_ex)
            {
                GlobalException.Initialize(l_ex);
                o = null;
                // An SKU of 17 gives the context text GetBySKU(17).
                FMStocks_DB.Helpers.RaiseError(m_modName, "GetBySKU(" + SKU + ")");
            }

            return rs;
        }

        public Recordset List()
        {
            Recordset rs = default;
            SylaLio_DB.Product o = default;

            try
            {
                GlobalException.Clear();

                o = new SylaLio_DB.Product();
                // Takes no filter and returns whatever the data layer's List produces.
                rs = o.List();
                o = null;
                return rs;
            }
            catch (Exception l_ex)
            {
                GlobalException.Initialize(l_ex);
                o = null;
                FMStocks_DB.Helpers.RaiseError(m_modName, "List()");
            }

            return rs;
        }

    }
}
