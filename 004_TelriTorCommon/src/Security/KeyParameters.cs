/*
 * Defines internal containers for RSA key generation settings and RSA key values, built on Bouncy
 * Castle's BigInteger and cipher parameter types. KeyGenerationParameters checks the random source
 * and the strength when it is constructed, and RsaKeyGenerationParameters adds a public exponent
 * and a certainty on top of those. RsaKeyParameters pairs a modulus and an exponent with the
 * private or public flag it inherits from AsymmetricKeyParameter. Values are assigned only in
 * constructors and read back through getters.
 */
using System;
using System.Security.Cryptography;
using Org.BouncyCastle.Math;
using CipherParameters = Org.BouncyCastle.Crypto.ICipherParameters;

namespace TelriTor.Common.Security
{
    internal class ParameterHolder
    {
        public ParameterHolder()
        {
        }
    }

    internal class AsymmetricKeyParameter : CipherParameters
    {
        private readonly bool isPrivate;

        internal AsymmetricKeyParameter(bool isPrivate)
        {
            this.isPrivate = isPrivate;
        }

        /// <summary>
        /// Tells private key material apart from public key material without looking at the
        /// exponent.
        /// </summary>
        internal bool IsPrivate
        {
            get { return isPrivate; }
        }
    }

    internal class RsaKeyPairGenerator
    {
        private const int DefaultTests = 12;

        private RsaKeyGenerationParameters parameters;

        /// <summary>
        /// 65537 equals 2^16 + 1, the widely used RSA public exponent.
        /// </summary>
        private static readonly BigInteger DefaultPublicExponent = BigInteger.ValueOf(65537L);

        public RsaKeyPairGenerator()
        {
        }
    }

    internal class KeyGenerationParameters
    {
        private RNGCryptoServiceProvider random;
        private int strength;

        internal KeyGenerationParameters(RNGCryptoServiceProvider random, int strength)
        {
            // The checks run in order, so a null random source with a strength of 0 reports the
            // null argument first.
            if (random == null)
            {
                throw new ArgumentNullException("random");
            }
            // A strength of zero or below is rejected, and 1 is the smallest value accepted.
            if (strength < 1)
            {
                throw new ArgumentException("Strength must be a positive value.", "strength");
            }
            this.random = random;
            this.strength = strength;
        }

        internal RNGCryptoServiceProvider Random
        {
            get { return random; }
        }

        internal int Strength
        {
            get { return strength; }
        }
    }

    internal class RsaKeyGenerationParameters : KeyGenerationParameters
    {
        private readonly BigInteger publicExponent;
        /// <summary>
        /// Certainty is stored without the range check that the base constructor applies to
        /// strength.
        /// </summary>
        private readonly int certainty;

        internal RsaKeyGenerationParameters(BigInteger publicExponent, RNGCryptoServiceProvider random, int strength, int certainty)
            : base(random, strength)
        {
            this.publicExponent = publicExponent;
            this.certainty = certainty;
        }

        internal BigInteger PublicExponent
        {
            get { return publicExponent; }
        }

        internal int Certainty
        {
            get { return certainty; }
        }
    }

    internal class RsaKeyParameters : AsymmetricKeyParameter
    {
        internal readonly BigInteger modulus;
        internal readonly BigInteger exponent;

        internal RsaKeyParameters(bool isPrivate, BigInteger modulus, BigInteger exponent)
            : base(isPrivate)
        {
            this.modulus = modulus;
            this.exponent = exponent;
        }

        internal BigInteger Modulus
        {
            get { return modulus; }
        }

        internal BigInteger Exponent
        {
            get { return exponent; }
        }
    }
}
