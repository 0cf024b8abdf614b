/*
 * Wraps the data-layer shopping cart for an account. Each public method creates a new
 * SylaLio_DB.ShoppingCart, makes one or two calls on it and drops it, so no data-layer object is
 * kept between calls. Add and SetQuantity first read the row for the account and SKU, then choose
 * Add, Modify or Remove by whether that row exists. Buy calls EvviRex only while m_SendEvents is
 * true. Failures are stored in GlobalException and passed to RaiseError together with the method
 * name and its arguments.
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
    public class ShoppingCart 
    {
        /// <summary>
        /// Module name passed first to RaiseError.
        /// </summary>
        const string m_modName = "SylaLio_Bus.ShoppingCart";

        /// <summary>
        /// Gates Buy. Class_Initialize sets it to true on every construction, so it becomes false
        /// only when IObjectConstruct_Construct turns it off.
        /// </summary>
        bool m_SendEvents = false;

        public ShoppingCart()
        {
            #region VB Class default constructor
            Class_Initialize();
            #endregion
        }
        void Class_Initialize()
        {
            
            m_SendEvents = true;
        }

        #region IObjectConstruct Interface

        /// <summary>
        /// Reads ConstructString through dynamic binding, splits it on commas and matches each
        /// entry's upper-cased key. EVENTS sets m_SendEvents to its value, DISABLEORDERING sets it
        /// to the negation, and other keys are ignored. Entries apply in order, so the last
        /// relevant one wins. For example, an EVENTS entry valued true followed by a
        /// DISABLEORDERING entry valued true leaves m_SendEvents false.
        /// </summary>
        void IObjectConstruct_Construct(object pCtorObj)
        {
            string Name = "";


            foreach (string Entry in System.SystemExtensions.Split(System.SystemExtensions.ToStr((object)((dynamic)pCtorObj).ConstructString), new string[] { "," }))
            {

                Name = System.SystemExtensions.UCase(FMStocks_DB.Helpers.GetKey(Entry)); switch (Name)
                {

                    case "EVENTS":
                        m_SendEvents = System.SystemExtensions.ToBool(FMStocks_DB.Helpers.GetValue(Entry));
                        break;

                    case "DISABLEORDERING":
                        m_SendEvents = !System.SystemExtensions.ToBool(FMStocks_DB.Helpers.GetValue(Entry));
                        break;

                    default:
                        ;
                        break;

                }

            }

        }


        #endregion

        /// <summary>
        /// Add and SetQuantity use this same data-layer lookup to choose between inserting and
        /// updating.
        /// </summary>
        public Recordset GetByKey(int AccountID, int SKU)
        {
            Recordset rs = default;
            SylaLio_DB.ShoppingCart o = default;

            try
            {
                GlobalException.Clear();

                o = new SylaLio_DB.ShoppingCart();
                rs = o.GetByKey(AccountID, SKU);
                o = null;
                return rs;
            }
            catch (Exception l_ex)
            {
                // If RaiseError returns, rs is returned as it was, which is default when the
                // lookup itself threw.
                GlobalException.Initialize(l_ex);
                o = null;
                FMStocks_DB.Helpers.RaiseError(m_modName, "GetByKey(" + AccountID + "," + SKU + ")");
            }

            return rs;
        }

        public void Add(int AccountID, int SKU)
        {
            SylaLio_DB.ShoppingCart o = default;
            Recordset rs = default;

            try
            {
                GlobalException.Clear();

                o = new SylaLio_DB.ShoppingCart();

                rs = o.GetByKey(AccountID, SKU);
                // EOF and BOF both true means the recordset has no rows, so the SKU is not yet in
                // the cart and is inserted with quantity 1.
                if (rs.EOF && rs.BOF)
                {
                    o.Add(AccountID, SKU, 1);
                }
                else
                {
                    // the reality is, if the product already exists in the shoppingcart, then the
                    //                the customer is trying to increment the quantity of that 
                    //                product in the shopping cart ...

                }
                rs = null;

                o = null;
            }
            catch (Exception l_ex)
            {
                GlobalException.Initialize(l_ex);
                rs = null;
                o = null;
                FMStocks_DB.Helpers.RaiseError(m_modName, "Add(" + AccountID + "," + SKU + ")");
            }
            

        }

        public void Buy(int AccountID)
        {
            EvviRex.ShoppingCart e = default;

            try
            {
                GlobalException.Clear();

                // When m_SendEvents is false, Buy does nothing and raises no error.
                if (m_SendEvents)
                {
                    e = new EvviRex.ShoppingCart();
                    e.ExecuteBuy(AccountID);
                    e = null;
                }
            }
            catch (Exception l_ex)
            {
                GlobalException.Initialize(l_ex);
                e = null;
                FMStocks_DB.Helpers.RaiseError(m_modName, "Buy(" + AccountID + ")");
            }

        }

        public Recordset ListByAccount(int AccountID)
        {
            Recordset rs = default;
            SylaLio_DB.ShoppingCart o = default;

            try
            {
                GlobalException.Clear();

                o = new SylaLio_DB.ShoppingCart();
                rs = o.ListByAccount(AccountID);
                o = null;
                return rs;
            }
            catch (Exception l_ex)
            {
                GlobalException.Initialize(l_ex);
                o = null;
                FMStocks_DB.Helpers.RaiseError(m_modName, "ListByAccount(" + AccountID + ")");
            }

            return rs;
        }

        public void SetQuantity(int AccountID, int SKU, int Quantity)
        {

            SylaLio_DB.ShoppingCart o = default;
            Recordset rs = default;

            try
            {
                GlobalException.Clear();

                o = new SylaLio_DB.ShoppingCart();

                rs = o.GetByKey(AccountID, SKU);
                // A row is added only when it is missing and Quantity is positive. Every other
                // case takes the else branch. For example, an existing row with Quantity 3 calls
                // Modify, an existing row with Quantity 0 calls Remove, and a missing row with
                // Quantity 0 also reaches Remove.
                if (rs.EOF && rs.BOF && Quantity > 0)
                {
                    o.Add(AccountID, SKU, Quantity);
                }
                else
                {
                    if (Quantity == 0)
                    {
                        o.Remove(AccountID, SKU);
                    }
                    else
                    {
                        // Any nonzero Quantity that did not lead to Add reaches Modify, whether or
                        // not a row exists.
                        o.Modify(AccountID, SKU, Quantity);
                    }
                }
                rs = null;

                o = null;
            }
            catch (Exception l_ex)
            {
                GlobalException.Initialize(l_ex);
                rs = null;
                o = null;
                FMStocks_DB.Helpers.RaiseError(m_modName, "SetQuantity(" + AccountID + "," + SKU + "," + Quantity + ")");
            }
            

        }

        public Recordset TotalByAccount(int AccountID)
        {
            Recordset rs = default;
            SylaLio_DB.ShoppingCart o = default;

            try
            {
                GlobalException.Clear();

                o = new SylaLio_DB.ShoppingCart();
                // Passes the data layer's total recordset through with no arithmetic done here.
                rs = o.TotalByAccount(AccountID);
                o = null;
                return rs;
            }
            catch (Exception l_ex)
            {
                GlobalException.Initialize(l_ex);
                o = null;
                FMStocks_DB.Helpers.RaiseError(m_modName, "TotalByAccount(" + AccountID + ")");
            }

            return rs;
        }

        public void EmptyShoppingCart(int AccountID)
        {
            SylaLio_DB.ShoppingCart o = default;

            try
            {
                GlobalException.Clear();

                o = new SylaLio_DB.ShoppingCart();
                // Clears the account's cart with a single RemoveAll call instead of a Remove call
                // for each SKU.
                o.RemoveAll(AccountID);
                o = null;
            }
            catch (Exception l_ex)
            {
                GlobalException.Initialize(l_ex);
                o = null;
                FMStocks_DB.Helpers.RaiseError(m_modName, "EmptyShoppingCart(" + AccountID + ")");
            }


        }

    }
}
