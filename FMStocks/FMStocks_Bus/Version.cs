/*
 * Reports version, machine-name and connection-string details for both the business tier and the
 * data tier. The business-tier values come straight from FMStocks_DB.Helpers. The DAL values go
 * through a single FMStocks_DB.Version that the constructor creates and Dispose releases.
 */
using System;

namespace FMStocks_Bus
{
	public class Version : IDisposable
	{
		private const string m_modName = "FMStocks_Bus.Version";

		private bool _disposed = false;
		private FMStocks_DB.Version m_dbVer = null;

		public Version() : base()
		{
			Class_Initialize();
		}

		private void Class_Initialize()
		{
			m_dbVer = new FMStocks_DB.Version();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The _disposed flag makes repeated calls do nothing. The data-tier reference is dropped
		/// only on an explicit Dispose.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (this._disposed) return;

			if (disposing)
			{
				Class_Terminate();
			}

			this._disposed = true;
		}

		private void Class_Terminate()
		{
			m_dbVer = null;
		}

		public string AppVersion()
		{
			return FMStocks_DB.Helpers.GetVersionNumber();
		}

		public string ComputerName()
		{
			return FMStocks_DB.Helpers.GetComputerName();
		}

		public string DALVersion()
		{
			return m_dbVer.AppVersion();
		}

		public string DALConnectionString()
		{
			return m_dbVer.ConnectionString();
		}

		/// <summary>
		/// Returns the same string as DALConnectionString.
		/// </summary>
		public string ConnectionString()
		{
			return DALConnectionString();
		}

		public string DALComputerName()
		{
			return m_dbVer.ComputerName();
		}
	}
}
