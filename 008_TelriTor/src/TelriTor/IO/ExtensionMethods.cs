/*
 * Converts the application's archive, compression, encryption and overwrite enums into the Rebex
 * library's equivalents, converts between the two overwrite enums, and maps compression formats to
 * file-name extensions. Every method is a stateless extension, so the methods can be called in any
 * order. Some map values case by case with a switch, while others delegate to
 * EnumHelper.ConvertEnumTypeByName. Unlisted values are handled per method: some fall back to a
 * default, and the two switches over OverwriteAction throw.
 */
using System;
using Rebex.IO;
using Rebex.IO.Compression;
using TelriTor.Common;
using TelriTor.IO.Compression;

namespace TelriTor.IO
{
public static class ExtensionMethods
{
    /// <summary>
    /// Only ArchiveMethod.Copy becomes TransferMethod.Copy; every other value, including an
    /// undefined one, becomes Move.
    /// </summary>
    internal static TransferMethod ToTransferMethod(this ArchiveMethod method)
    {
        return method == ArchiveMethod.Copy ? TransferMethod.Copy : TransferMethod.Move;
    }
    /// <summary>
    /// Returns the enum's underlying integer, so the result depends on the numeric values assigned
    /// to the CompressionLevel members.
    /// </summary>
    internal static int ToInt(this CompressionLevel level)
    {
        return (int)level;
    }
    internal static ZipLocalHeaderVerificationModes ToRebexCheckType(this CompressionHeaderVerificationMode level)
    {
        switch (level)
        {
            // Default and any unlisted value both map to All, so verification falls back to
            // checking every local header field.
            case CompressionHeaderVerificationMode.Default: return ZipLocalHeaderVerificationModes.All;
            case CompressionHeaderVerificationMode.None: return ZipLocalHeaderVerificationModes.None;
            case CompressionHeaderVerificationMode.Crc: return ZipLocalHeaderVerificationModes.Crc;
            case CompressionHeaderVerificationMode.CompressedLength: return ZipLocalHeaderVerificationModes.CompressedLength;
            case CompressionHeaderVerificationMode.UncompressedLength: return ZipLocalHeaderVerificationModes.UncompressedLength;
            case CompressionHeaderVerificationMode.All: return ZipLocalHeaderVerificationModes.All;
            default: return ZipLocalHeaderVerificationModes.All;
        }
    }
    internal static ActionOnExistingFiles ToRebexOverwriteAction(this FileOverwriteAction action)
    {
        // The mapping is delegated to EnumHelper.ConvertEnumTypeByName, so any handling of a value
        // without a counterpart happens there.
        return EnumHelper.ConvertEnumTypeByName<FileOverwriteAction, ActionOnExistingFiles>(action);
    }

    public static FileOverwriteAction ToFileOverwriteAction(this OverwriteAction inputVal)
    {
        switch (inputVal)
        {
            case OverwriteAction.Overwrite:
                return FileOverwriteAction.OverwriteAll;
            case OverwriteAction.ThrowException:
                return FileOverwriteAction.ThrowException;
            case OverwriteAction.Skip:
                return FileOverwriteAction.SkipAll;
            default:
                // Values outside the three listed cases, such as an out-of-range integer cast to
                // the enum, raise an exception instead of picking a default.
                throw new ArgumentOutOfRangeException("inputVal");
        }
	}
	internal static ActionOnExistingFiles ToRebexOverwriteAction(this OverwriteAction action)
    {
        switch (action)
        {
            case OverwriteAction.Overwrite:
                return ActionOnExistingFiles.OverwriteAll;
            case OverwriteAction.ThrowException:
                return ActionOnExistingFiles.ThrowException;
            case OverwriteAction.Skip:
                return ActionOnExistingFiles.SkipAll;
            default:
                throw new ArgumentOutOfRangeException("inputVal");
        }
    }
    internal static EncryptionAlgorithm ToRebexEncryptionAlgorithm(this CompressionEncryptionAlgorithm method)
	{
		return EnumHelper.ConvertEnumTypeByName<CompressionEncryptionAlgorithm, EncryptionAlgorithm>(method);
	}
	internal static Rebex.IO.Compression.CompressionMethod ToRebexCompressionMethod(this TelriTor.IO.Compression.CompressionMethod level)
	{
		return EnumHelper.ConvertEnumTypeByName<TelriTor.IO.Compression.CompressionMethod, Rebex.IO.Compression.CompressionMethod>(level);
    }

    public static OverwriteAction ToOverwriteAction(this FileOverwriteAction action)
    {
        switch (action)
        {
            case FileOverwriteAction.ThrowException:
                return OverwriteAction.ThrowException;
            case FileOverwriteAction.SkipAll:
                return OverwriteAction.Skip;
            case FileOverwriteAction.OverwriteAll:
                return OverwriteAction.Overwrite;
            default:
                // Unlike the reverse mapping, an unlisted value does not throw here; it falls back
                // to ThrowException.
                return OverwriteAction.ThrowException;
        }
    }

    public static string CompressionExtension(this CompressionFormat format)
    {
        switch (format)
        {
            case CompressionFormat.Zip:
                return "zip";
            case CompressionFormat.GZip:
                return "gzip";
            default:
                // Any other format yields a dot followed by its enum name, lowercased with the
                // invariant culture.
                return "." + format.ToString().ToLowerInvariant();
        }
    }
}
}
