using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Xml;

namespace calraFen.Storage;

/// <summary>
/// What an account file in a data folder holds, as far as it can be told without opening the account:
/// its name and id, whether it is encrypted or of the old format, and when it was last added to.
/// </summary>
public sealed class AccountFileSummary
{
   /// <summary>
   /// SHA-256 of the file's bytes, so identical files can be recognised without keeping their
   /// content.
   /// </summary>
   private readonly byte[] contentHash;

   private AccountFileSummary( string fileName, byte[] contentHash )
   {
      FileName = fileName;
      Name = Path.GetFileNameWithoutExtension( fileName );
      this.contentHash = contentHash;
   }

   public string FileName { get; }

   /// <summary>The account's name; the file's name where the file does not tell.</summary>
   public string Name { get; private set; }

   /// <summary>The account's id; null where the file does not tell (encrypted, unreadable).</summary>
   public string? Id { get; private set; }

   /// <summary>Protected by a password: nothing but the name can be read.</summary>
   public bool Encrypted { get; private set; }

   /// <summary>Of the format of version 2.</summary>
   public bool Version2 { get; private set; }

   /// <summary>The file could not be read as an account.</summary>
   public bool Unreadable { get; private set; }

   /// <summary>When an entry of the account was last created or changed; null when none tells.</summary>
   public DateTime? LastEntry { get; private set; }

   /// <summary>Whether both files hold the same bytes.</summary>
   public bool IsIdenticalTo( AccountFileSummary other ) => contentHash.AsSpan().SequenceEqual( other.contentHash );

   /// <summary>The account files of a folder, of every version.</summary>
   public static IReadOnlyList<AccountFileSummary> ForFolder( string folder )
   {
      var storage = Global.StorageProvider;

      // Both the current and the version 6 extension are listed.
      return Global.AccountFilesIn( storage, folder, GlobalHelper.AccountExtension, GlobalHelper.AccountExtensionVersion6 )
         .Select( file => Read( storage, file ) )
         .ToList();
   }

   private static AccountFileSummary Read( IStorageProvider storage, string path )
   {
      byte[] content;

      // The file is read into memory once so the same bytes are both hashed and parsed.
      try
      {
         using var stream = storage.OpenRead( path );
         using var buffer = new MemoryStream();

         stream.CopyTo( buffer );
         content = buffer.ToArray();
      }
      catch( Exception exc ) when( exc is IOException or UnauthorizedAccessException )
      {
         return new AccountFileSummary( Path.GetFileName( path ), Array.Empty<byte>() ) { Unreadable = true };
      }

      var summary = new AccountFileSummary( Path.GetFileName( path ), SHA256.HashData( content ) );

      try
      {
         // A DOCTYPE is skipped instead of failing the read, which the default setting would do.
         using var reader = XmlReader.Create( new MemoryStream( content ), new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore } );

         reader.MoveToContent();

         // The root element tells the format: EncodedAccount is encrypted, "konto" is version 2,
         // any other root is read as the current format.
         switch( reader.Name )
         {
            case "EncodedAccount":
               summary.Encrypted = true;
               // Only the name is in plain text; Id stays null.
               summary.TakeName( reader.GetAttribute( "Accountname" ) );
               break;
            case "konto":
               summary.Version2 = true;
               summary.Id = reader.GetAttribute( "ID" );
               summary.TakeName( reader.GetAttribute( "kontoname" ) );
               summary.ReadEntries( reader, "vorgang", new[] { "erstellt" } );
               break;
            default:
               summary.Id = reader.GetAttribute( "ID" );
               summary.TakeName( reader.GetAttribute( "Accountname" ) );
               summary.ReadEntries( reader, "Entry", new[] { "CreatedAt", "ModifiedAt" } );
               break;
         }
      }
      catch( XmlException )
      {
         summary.Unreadable = true;
      }

      return summary;
   }

   private void TakeName( string? name )
   {
      // A blank or missing name keeps the file's name.
      if( !string.IsNullOrWhiteSpace( name ) )
         Name = name;
   }

   /// <summary>The latest of the given times of the entries.</summary>
   private void ReadEntries( XmlReader reader, string entryElement, IReadOnlyCollection<string> timeElements )
   {
      // With the root at depth 0, entries are at 1 and their times at 2; a CreatedAt inside a
      // split, at depth 3, is ignored.
      var depth = reader.Depth;
      var inEntry = false;

      // Moves past the root's start tag.
      reader.Read();

      while( !reader.EOF )
      {
         if( reader.NodeType != XmlNodeType.Element )
         {
            reader.Read();
            continue;
         }

         // Each element directly under the root decides whether the following deeper elements
         // belong to an entry.
         if( reader.Depth == depth + 1 )
            inEntry = reader.Name == entryElement;

         // Only the times of an entry itself, not of the splits or tags within it.
         if( !inEntry || ( reader.Depth != depth + 2 ) || !timeElements.Contains( reader.Name ) )
         {
            reader.Read();
            continue;
         }

         // This call moves past the element itself, so no Read follows; an element with child
         // elements throws XmlException, caught in Read.
         var text = reader.ReadElementContentAsString();

         // Invariant culture first, then the current one; text neither can parse is ignored.
         if( DateTime.TryParse( text, CultureInfo.InvariantCulture, DateTimeStyles.None, out var time )
          || DateTime.TryParse( text, CultureInfo.CurrentCulture, DateTimeStyles.None, out time ) )
         {
            if( ( LastEntry == null ) || ( time > LastEntry ) )
               LastEntry = time;
         }
      }
   }
}
