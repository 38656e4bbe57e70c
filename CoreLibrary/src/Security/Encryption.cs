using System;
using System.Data.SqlClient;
using System.IO;
using System.Security.Cryptography;
using System.Security.Principal;
using CoreLibrary.Core.DataAccess;
using CoreLibrary.Core.General;
using System.Text;

namespace CoreLibrary.Core.Security
{
	/// <summary>
	/// The Encryption class encrypts and decrypts string values using the
	/// Rijndael (AES) symmetric algorithm in CBC mode, retrieves encrypted
	/// connection strings and key pairs, and computes MD5 hashes.
	/// </summary>
	public class Encryption
	{
		/// <summary>
		/// Encrypts specified plaintext using Rijndael symmetric key algorithm
		/// and returns a base64-encoded result.
		/// </summary>
		/// <param name="plainText">
		/// Plaintext value to be encrypted.
		/// </param>
		/// <param name="passPhrase">
		/// The SharedKey
		/// </param>
		/// <param name="initVector">
		/// Initialization vector (or IV). This value is required to encrypt the
		/// first block of plaintext data. For RijndaelManaged class IV must be
		/// exactly 16 ASCII characters long.
		/// </param>
		/// <param name="keySize">
		/// Not used; the key size follows the length of the pass phrase.
		/// </param>
		/// <returns>
		/// encoded value of the plainText
		/// </returns>
		public string Encrypt(string plainText, string passPhrase, string initVector, 
			int keySize)
		{
			// Empty on entry; only returned if the whole encryption succeeds, since any failure is
			// rethrown.
			string ciphertext = "";

			try
			{
				// Short pass phrases are left-padded with '0' to 16 ASCII chars, e.g. "abc"
				// becomes "0000000000000abc", giving a 128-bit key. Longer phrases are used as is,
				// so their length must be a valid AES key size (16, 24 or 32 bytes).
				passPhrase = passPhrase.Trim().PadLeft(16, '0');
				// Convert initialization vector into its byte array representation.
				byte[] initVectorBytes = System.Text.Encoding.ASCII.GetBytes(initVector);

				// Convert plaintext into its byte array representation.
				byte[] plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);

				// Convert passphrase into its byte array representation.
				byte[] passPhraseBytes = System.Text.Encoding.ASCII.GetBytes(passPhrase);

				// Now, encrypt plaintext value.
				RijndaelManaged symmetricKey = new RijndaelManaged();

				// Set encryption mode to CBC.
				symmetricKey.Mode = CipherMode.CBC;

				// Create encryptor and encrypt the value.
				ICryptoTransform encryptor = symmetricKey.CreateEncryptor(passPhraseBytes, 
					initVectorBytes);

				// Define memory stream which will be used to hold encrypted data.
				MemoryStream memoryStream = new MemoryStream();

				// Define cryptographic stream (always use Write mode for encryption).
				CryptoStream cryptoStream = new CryptoStream(memoryStream, 
					encryptor,
					CryptoStreamMode.Write);

				// Start encrypting.
				cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);

				// Finish encrypting.
				cryptoStream.FlushFinalBlock();

				// Convert our encrypted data from a memory stream into a byte array.
				byte[] cipherTextBytes = memoryStream.ToArray();

				// Close both streams.
				memoryStream.Close();
				// Closing the CryptoStream after the MemoryStream is harmless here because
				// FlushFinalBlock already ran and the bytes were copied out with ToArray.
				cryptoStream.Close();

				ciphertext = Convert.ToBase64String(cipherTextBytes);
			}
			catch(Exception e)
			{
				throw e;
			}

			return ciphertext;
		}

		/// <summary>
		/// Decrypts specified ciphertext using Rijndael symmetric key algorithm.
		/// </summary>
		/// <param name="cipherText">
		/// Base64-formatted ciphertext value.
		/// </param>
		/// <param name="passPhrase">
		/// The SharedKey
		/// </param>
		/// <param name="initVector">
		/// Initialization vector (or IV). This value is required to encrypt the
		/// first block of plaintext data. For RijndaelManaged class IV must be 
		/// exactly 16 ASCII characters long.
		/// </param>
		/// <param name="keySize">
		/// Not used; the key size follows the length of the pass phrase.
		/// </param>
		/// <returns>
		/// Decrypted string value.
		/// </returns>
		public string Decrypt(string cipherText, string passPhrase, string initVector, 
			int keySize)
		{
			// Unlike Encrypt, the pass phrase is not trimmed or padded here; callers must pass the
			// already padded key or decryption fails with a key-size or padding error.
			string plaintext = "";

			try
			{
				// Convert initialization vector into its byte array representation.
				byte[] initVectorBytes = System.Text.Encoding.ASCII.GetBytes(initVector);

				// Convert ciphertext into its byte array representation.
				byte[] cipherTextBytes = Convert.FromBase64String(cipherText);
	
				// Convert passphrase into its byte array representation.
				byte[] passPhraseBytes = System.Text.Encoding.ASCII.GetBytes(passPhrase);

				// Mode and default padding must match Encrypt, or the last block will not unpad.
				RijndaelManaged symmetricKey = new RijndaelManaged();

				// Set encryption mode to CBC.
				symmetricKey.Mode = CipherMode.CBC;

				// Create decryptor and decrypt the value.
				ICryptoTransform decryptor = symmetricKey.CreateDecryptor(passPhraseBytes, 
					initVectorBytes);

				// Define memory stream which will be used to hold encrypted data.
				MemoryStream memoryStream = new MemoryStream(cipherTextBytes);

				// Define cryptographic stream (always use Read mode for decryption).
				CryptoStream cryptoStream = new CryptoStream(memoryStream, 
					decryptor, 
					CryptoStreamMode.Read);

				// Since at this point we don't know the size of decrypted data,
				// allocate enough space to hold decrypted data. For obvious reason
				// it should be equal or shorter than encrypted data.
				byte[] plainTextBytes = new byte[cipherTextBytes.Length];

				// Start decrypting.
				int decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, 
					plainTextBytes.Length);

				// Close both streams.
				memoryStream.Close();
				// A single Read is relied on to return all plaintext; the buffer is the ciphertext
				// length, which is always at least the plaintext length.
				cryptoStream.Close();

				// Return decrypted string.   
				plaintext = System.Text.Encoding.UTF8.GetString(plainTextBytes, 0,
					decryptedByteCount);
			}
			catch(Exception e)
			{
				throw e;
			}

			return plaintext;
		}




		/// <summary>
		/// Resolves and opens a connection for requestedConnKey. The returned connection is open
		/// and the caller owns closing it; any failure is rethrown.
		/// </summary>
		public SqlConnection GetConnection(string cipherDistributionConnStr,
								 string distributionPassPhrase,
								 string initVector,
								 int keySize,
								 string requestedConnKey,
								 string passPhrase,int applicationID
								)
		{
			SqlConnection conn = null;

			try
			{
				string connStr = GetConnectionString(
										cipherDistributionConnStr,
										distributionPassPhrase,
										initVector,keySize,
										requestedConnKey,
										passPhrase,applicationID);

				conn = new SqlConnection(connStr);
				conn.Open();
			}
			catch(Exception e)
			{
				throw e;
			}
			finally{}

			return conn;

		}

		/// <summary>
		/// Returns the plain connection string for requestedConnKey. A value already stored in the
		/// Registry under that key wins and skips the database; otherwise it decrypts the
		/// distribution connection string, asks ConnectionStrings_GET for the encrypted one and
		/// decrypts it with passPhrase. Returns empty if nothing is found.
		/// </summary>
		private string GetConnectionString(string cipherDistributionConnStr,
										string distributionPassPhrase,
										string initVector,
										int keySize,
										string requestedConnKey,
										string passPhrase,int applicationID)
		{
			string ciphercnn = "";
			SqlConnection conn = null;
			try
			{
				Registry reg = Registry.GetInstance();

				// Cache lookup: the Registry value is returned as is, not decrypted, so it must be
				// stored in plain form.
				if(!reg.GetAttributeAsString(requestedConnKey).Equals(""))
					ciphercnn = reg.GetAttributeAsString(requestedConnKey);
				else
				{

					// An empty IV falls back to the shared default used elsewhere in this class.
					if(initVector.Equals("")) initVector = "INIT_VECTOR_16CH";

					distributionPassPhrase = distributionPassPhrase.PadLeft(16,'0');
					// Padded before being sent as @PassPhrase, so the stored procedure sees the
					// padded form, not the caller's.
					passPhrase = passPhrase.PadLeft(16,'0');

					string distributionConnstr = Decrypt(cipherDistributionConnStr ,distributionPassPhrase , initVector,keySize);

					conn = Connection.GetConnectionFromConnStr(distributionConnstr);
		
					SqlCommand cmd = conn.CreateCommand();
					cmd.CommandType = System.Data.CommandType.StoredProcedure;
					cmd.CommandText = "ConnectionStrings_GET";
					cmd.Parameters.AddWithValue("@ConnectionKey",requestedConnKey);
					cmd.Parameters.AddWithValue("@PassPhrase",passPhrase);
					cmd.Parameters.AddWithValue("@ApplicationID",applicationID);

					SqlDataReader dr = cmd.ExecuteReader();

					if(dr.Read())
					{
						// The variable is reused: after this it holds the encrypted target string,
						// or is emptied if no row came back.
						distributionConnstr = dr["ConnectionString"].ToString();
					}
					else distributionConnstr = "";

					if(!dr.IsClosed)dr.Close();

					// If no row was read, nothing is decrypted and the result stays empty.
					if(!distributionConnstr.Equals(""))
					{
						ciphercnn = Decrypt(distributionConnstr,passPhrase,initVector,keySize);
					}
				}

			}
			catch(Exception e)
			{
				// The original exception is replaced, so only its message survives; the stack
				// trace and inner exception are lost.
				throw new Exception("Error getting the connection string from CoreLibrary, error message: " + e.Message);
			}
			finally
			{
				// Closes only the distribution connection opened here, and only if it is still
				// open.
				if(conn != null && conn.State == System.Data.ConnectionState.Open) conn.Close();
			}

			return ciphercnn;
		}

		/// <summary>
		/// Looks up the key pair assigned to dbSource/dbName via ConnectionStrings_GETKEYPAIR. The
		/// licence is encrypted with a fixed key and IV before being sent, so the stored licences
		/// must use the same ones. Throws when no key pair is found.
		/// </summary>
		public string GetKeyPair(string cipherDistributionConnStr,
									string distributionPassPhrase,
									string initVector,
									int keySize,
									string license,
									string dbSource,
									string dbName,int applicationID,string serverIPs)
		{
			string keyPair = "";
			SqlConnection conn = null;

			try
			{
				if(initVector.Equals("")) initVector = "INIT_VECTOR_16CH";

				distributionPassPhrase = distributionPassPhrase.PadLeft(16,'0');

				string distributionConnstr = Decrypt(cipherDistributionConnStr ,distributionPassPhrase , initVector,keySize);
				
				conn = Connection.GetConnectionFromConnStr(distributionConnstr);
			
				string ciphertlicense = Encrypt(license, "LICENSE_KEY" , "INIT_VECTOR_16CH",256);

				SqlCommand cmd = conn.CreateCommand();
				cmd.CommandType = System.Data.CommandType.StoredProcedure;
				cmd.CommandText = "ConnectionStrings_GETKEYPAIR";
				cmd.Parameters.AddWithValue("@DBSource",dbSource);
				cmd.Parameters.AddWithValue("@DBName", dbName);
				cmd.Parameters.AddWithValue("@License", ciphertlicense);
				cmd.Parameters.AddWithValue("@ServerIPs", serverIPs);
				cmd.Parameters.AddWithValue("@ApplicationID", applicationID);

				object ob = cmd.ExecuteScalar();

				// ExecuteScalar returns null only for an empty result set; a DBNull value would
				// fail the string cast instead.
				if(ob != null)
					keyPair = (string) ob;
				else
					throw new Exception("The system can not find a key pair assigned to the db source " + dbSource + " and database [" + dbName + "]");
			}
			catch(Exception e)
			{
				throw e;
			}
			finally
			{
				if(conn != null && conn.State == System.Data.ConnectionState.Open) conn.Close();
			}

			return keyPair;
		}

		/// <summary>
		/// Returns the MD5 of the UTF-16 bytes of Data as upper-case hex pairs joined by dashes,
		/// e.g. "9E-10-7D-...", not a plain 32-character hex string.
		/// </summary>
		public static String EncryptMD5(String Data)
		{
			String Value = "";
			try
			{
				Value = MDString(Data);
			}
			catch(Exception e)
			{
				throw e;
			}
			return Value;
		}


		static private String MDString(String s)
		{
			UnicodeEncoding ByteConverter = new UnicodeEncoding();
			// UnicodeEncoding is UTF-16 little-endian, so the hash differs from an MD5 over UTF-8
			// or ASCII bytes of the same text.
			byte[] ByteValue = ByteConverter.GetBytes(s);

			byte[] HashValue = ((HashAlgorithm)CryptoConfig.CreateFromName("MD5")).ComputeHash(ByteValue);


			// BitConverter gives "AA-BB-..." form: 16 bytes become 47 characters.
			string hash = System.BitConverter.ToString(HashValue);

			return hash;
		}
	}
}
