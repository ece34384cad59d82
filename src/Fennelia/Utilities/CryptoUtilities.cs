using System;
using System.IO;
using System.Security.Cryptography;

namespace Fennelia.Utilities
{
   /// <summary>
   /// AES encryption of strings, using the default mode and padding from Aes.Create.
   /// </summary>
   public static class CryptoUtilities
   {
      /// <summary>
      /// The key and IV must be lengths AES accepts. Otherwise setting Key or IV throws. Empty text
      /// throws as if it were null.
      /// </summary>
      public static byte[] EncryptToBytes( string plainText, byte[] key, byte[] iv )
      {
         // Check arguments.
         if ( plainText == null || plainText.Length <= 0 )
            throw new ArgumentNullException( "plainText" );

         if ( key == null || key.Length == 0 )
            throw new ArgumentNullException( "key" );

         if ( iv == null || iv.Length == 0 )
            throw new ArgumentNullException( "iv" );

         // Declare the stream used to encrypt to an in memory array.
         byte[] encrypted;

         // Create an Aes object
         // with the specified key and IV.
         using ( Aes aesAlg = Aes.Create() )
         {
            aesAlg.Key = key;
            aesAlg.IV = iv;

            // Create an encryptor to perform the stream transform.
            ICryptoTransform encryptor = aesAlg.CreateEncryptor( aesAlg.Key, aesAlg.IV );

            // Create the streams used for encryption.
            using ( MemoryStream msEncrypt = new MemoryStream() )
            {
               // The writer must be disposed before ToArray, so the final padded block is flushed.
               using ( CryptoStream csEncrypt = new CryptoStream( msEncrypt, encryptor, CryptoStreamMode.Write ) )
               using ( StreamWriter swEncrypt = new StreamWriter( csEncrypt ) )
               {
                  //Write all data to the stream.
                  swEncrypt.Write( plainText );
               }
               encrypted = msEncrypt.ToArray();
            }
         }

         // Return the encrypted bytes from the memory stream.
         return encrypted;
      }

      /// <summary>
      /// The key and IV must match the ones used for encryption. A wrong key usually throws on
      /// padding instead of returning garbage.
      /// </summary>
      public static string DecryptFromBytes( byte[] cipherText, byte[] key, byte[] iv )
      {
         // Check arguments.
         if ( cipherText == null || cipherText.Length == 0 )
            throw new ArgumentNullException( "cipherText" );

         if ( key == null || key.Length == 0 )
            throw new ArgumentNullException( "key" );

         if ( iv == null || iv.Length == 0 )
            throw new ArgumentNullException( "iv" );

         // Declare the string used to hold
         // the decrypted text.
         string plaintext = null;

         // Create an Aes object
         // with the specified key and IV.
         using ( Aes aesAlg = Aes.Create() )
         {
            aesAlg.Key = key;
            aesAlg.IV = iv;

            // Create a decryptor to perform the stream transform.
            ICryptoTransform decryptor = aesAlg.CreateDecryptor( aesAlg.Key, aesAlg.IV );

            // Create the streams used for decryption.
            using ( MemoryStream msDecrypt = new MemoryStream( cipherText ) )
            using ( CryptoStream csDecrypt = new CryptoStream( msDecrypt, decryptor, CryptoStreamMode.Read ) )
            using ( StreamReader srDecrypt = new StreamReader( csDecrypt ) )
               {
                  // Read the decrypted bytes from the decrypting stream
                  // and place them in a string.
                  plaintext = srDecrypt.ReadToEnd();
               }
             }

         return plaintext;
      }
   }
}
