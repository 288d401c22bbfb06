/*
 * Checks the licence code: the key parser must give a public key's modulus and exponent, and the
 * licence check must stay off unless CONST.ENABLE_LVL_CHECKING is set. The parser is compared
 * against keys made on the spot by .NET's RSA class.
 */
using System;
using UnityEngine;
using Xunit;

public class LicenceTests
{
	[Fact]
	public void PublicKeyGivesTheKeysModulusAndExponent()
	{
		// A new 1024-bit key for each run, handed to the parser as base64 SubjectPublicKeyInfo.
		using (System.Security.Cryptography.RSA key = System.Security.Cryptography.RSA.Create(1024))
		{
			System.Security.Cryptography.RSAParameters expected = key.ExportParameters(false);
			byte[] modulus = null;
			byte[] exponent = null;
			RSA.SimpleParseASN1(Convert.ToBase64String(key.ExportSubjectPublicKeyInfo()), ref modulus, ref exponent);
			// DER keeps a leading zero byte before a modulus whose top bit is set.
			Assert.Equal(expected.Modulus, modulus[0] == 0 ? modulus[1..] : modulus);
			Assert.Equal(expected.Exponent, exponent);
		}
	}

	[Fact]
	public void KeyThatIsNotBase64Fails()
	{
		byte[] modulus = null;
		byte[] exponent = null;
		// The stored key text is not valid base64, so parsing it fails at Convert with
		// FormatException.
		Assert.Throws<FormatException>(() => RSA.SimpleParseASN1(CONST.PUBLIC_KEY, ref modulus, ref exponent));
	}

	[Fact]
	public void LicenceCheckIsOffUnlessEnabledAndTheServerRefuses()
	{
		using (Game game = new Game())
		{
			game.Do("wait 8");
			// With the check off, nothing from the licence checker reaches the output.
			Assert.DoesNotContain("LicenseChecker", game.Output);
		}
		using (Game game = new Game())
		{
			CONST.ENABLE_LVL_CHECKING = true;
			game.Do("wait 8");
			// With the check on, the server's refusal shows in the output.
			Assert.Contains("refused", game.Output);
			// The menu's success handler logs this line; it never runs.
			Assert.DoesNotContain("restoreTransactions", game.Output);
		}
	}
}
