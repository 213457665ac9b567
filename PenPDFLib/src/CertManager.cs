/*
 * Looks up certificates in a Windows certificate store, starting with the current user's personal
 * store; the write-only setters can change the store name and location before any instance lookup.
 * Each instance method opens its own read-only store, reads it and closes it in finally. Failures
 * are logged to Trace and come back as null or zero instead of an exception. The static picker
 * ignores those settings and always uses the current user's personal store.
 */
using System;
using System.Diagnostics;
using System.Security.Cryptography.X509Certificates;

namespace PenPDFLib
{
	public class CertManager
	{
		#region private vars
		/// <summary>
		/// Every instance method reads this on each call, so a change made through SetStoreName
		/// affects the next lookup.
		/// </summary>
		private StoreName m_storeName = StoreName.My;
		private StoreLocation m_storeLocation = StoreLocation.CurrentUser;
		#endregion

		#region constructor
		public CertManager()
		{
		}
		#endregion

		#region Certs functions
		/// <summary>
		/// Returns the store's full collection, expired certificates included, or null when opening
		/// or reading the store fails, so callers must test for null.
		/// </summary>
		public X509Certificate2Collection GetCertCollection()
		{
			X509Store store = null;
			X509Certificate2Collection certificates=null;
			try
			{
				store = new X509Store(m_storeName,m_storeLocation);
				store.Open(OpenFlags.ReadOnly);
				certificates = store.Certificates;
			}
			catch(Exception ex)
			{
				Trace.WriteLine("GetCertCollection Exception: " + ex.Message);
				certificates = null;
			}
			finally
			{
				store.Close();
			}

			return certificates;
			
		}
		/// <summary>
		/// Counts only certificates whose validity period covers the current local time; that count
		/// replaces the total read first, and any failure gives 0.
		/// </summary>
		private int GetCertificateCount()
		{
			X509Store store = null;
			int nCertCount=0;
			try
			{
				store = new X509Store(m_storeName,m_storeLocation);
				store.Open(OpenFlags.ReadOnly);

				X509Certificate2Collection collection = store.Certificates;
				nCertCount = collection.Count;
				
				X509Certificate2Collection collectionValid = collection.Find(X509FindType.FindByTimeValid, DateTime.Now, false);
				nCertCount = collectionValid.Count;


				foreach (X509Certificate2 objCert in collectionValid)
				{
					DateTime dtExpires = objCert.NotAfter;
				}

			}
			catch(Exception ex)
			{
				Trace.WriteLine("GetCertCollection Exception: " + ex.Message);
				nCertCount = 0;
			}
			finally
			{
				store.Close();
			}

			return nCertCount;
		}
		/// <summary>
		/// Shows the system selection dialog over the current user's personal store and returns the
		/// one certificate chosen, or null when nothing is selected.
		/// </summary>
		public static X509Certificate2 GetCertificateUI()
		{
			X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
			store.Open(OpenFlags.ReadOnly);

			X509Certificate2Collection collection = store.Certificates;
			X509Certificate2 certificate = null;

			X509Certificate2Collection matches = X509Certificate2UI.SelectFromCollection(collection, "Certificates", "Select one to sign", X509SelectionFlag.SingleSelection);
			if (matches.Count > 0)
			{
				X509Certificate2Enumerator enumerator = matches.GetEnumerator();
				enumerator.MoveNext();
				certificate = enumerator.Current;
			}

			store.Close();
			return certificate;
		}

		private X509Certificate2 GetCertificate()
		{
			return null;
			
		}

		/// <summary>
		/// Keeps only currently valid certificates whose subject name matches sSignerName, since
		/// validOnly is true. The issuer filter runs only when more than one matched and
		/// sIssuerName is non-empty; the first remaining match is returned, or null on no match or
		/// failure.
		/// </summary>
		public X509Certificate2 GetCertificate(string sSignerName,string sIssuerName)
		{
			X509Store store = null;
			X509Certificate2Collection collection,matches;
			X509Certificate2 certificate = null;

			try
			{
				store = new X509Store(m_storeName,m_storeLocation);
				store.Open(OpenFlags.ReadOnly);
				collection = store.Certificates;
				matches = collection.Find(X509FindType.FindBySubjectName,sSignerName,true);
				if(matches.Count > 1 && !sIssuerName.Equals(string.Empty))
				{
					matches = matches.Find(X509FindType.FindByIssuerName,sIssuerName,true);
				}
				if (matches.Count > 0)
				{
					X509Certificate2Enumerator enumerator = matches.GetEnumerator();
					enumerator.MoveNext();
					certificate = enumerator.Current;
				}
			}
			catch(Exception ex)
			{
				Trace.WriteLine("GetCertCollection Exception: " + ex.Message);
				certificate = null;
			}
			finally
			{
				store.Close();
			}


			return certificate;
		}
		#endregion

		#region get/set

		public StoreName SetStoreName
		{
			set{m_storeName = value;}
		}
		public StoreLocation SetStoreLocation
		{
			set{m_storeLocation = value;}
		}

		#endregion
	}
}
