/*
 * Pulls the RSA modulus and exponent out of a Base64 DER public key by reaching Mono's ASN1 parser
 * through reflection.
 */
using System;
using System.Reflection;
 
using UnityEngine;
 
internal class RSA
{
    public RSA()
    {

    }

    public static void SimpleParseASN1(string publicKey,ref byte[] modulus, ref byte[] exponent)
    {
        byte[] keyBytes = System.Convert.FromBase64String(publicKey);

        // The type is found by name, so GetType returns null where Mono.Security is absent.
        var asn = System.Type.GetType("Mono.Security.ASN1");
        var cons = asn.GetConstructor(new Type[]{ typeof(byte[]) });
        var value = asn.GetProperty("Value");
        var elementAt = asn.GetProperty("Item");
        
        var pubKeyAsn = cons.Invoke(new object[] { keyBytes });
        // Element 1 of the outer sequence is the BIT STRING that wraps the key.
        var pubKeyStringAsn = elementAt.GetValue(pubKeyAsn, new object[] { 1 });
        var pubKey = (byte[])value.GetValue(pubKeyStringAsn, null);
        
        // the key is encoded with a leading byte, skip it
        byte[] keyCopy = new byte[pubKey.Length - 1];
        Array.Copy(pubKey, 1, keyCopy, 0, pubKey.Length - 1);
        
        pubKeyAsn = cons.Invoke(new object[] { keyCopy });
        
        // The inner sequence holds the modulus first and the exponent second.
        object mod = elementAt.GetValue(pubKeyAsn, new object[] { 0 });
        object pubEX = elementAt.GetValue(pubKeyAsn, new object[] { 1 });
        
        modulus = (byte[])value.GetValue(mod, null);
        exponent = (byte[])value.GetValue(pubEX, null);
    }
}
