using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace calraFen.Storage;

/// <summary>
/// Copies of an account file that are kept beside another copy of the same account: such a copy
/// becomes an account of its own, with ids of its own, and the accounts that came with it point to it.
/// </summary>
public static class AccountCopy
{
   /// <summary>The records of an account file that carry an id of their own.</summary>
   private static readonly string[] OwnRecords = { "Entry", "Order", "SplitEntry" };

   /// <summary>
   /// Writes the account in <paramref name="source"/> to <paramref name="target"/> as an account of its
   /// own: new ids for the account and its records, and <paramref name="nameSuffix"/> after its name.
   /// </summary>
   /// <returns>Each id replaced, with the id that took its place.</returns>
   public static IReadOnlyDictionary<string, string> WriteAsSecond( string source, string target, string nameSuffix )
   {
      var document = Load( source );
      var account = document.DocumentElement!;
      // Ids are matched without regard to case, so an id written in upper case elsewhere still
      // matches one written in lower case.
      var changed = new Dictionary<string, string>( StringComparer.OrdinalIgnoreCase );

      var accountId = account.GetAttribute( "ID" );

      // An account without an ID attribute is given none; only ids present in the file are mapped.
      if( accountId.Length > 0 )
         changed[accountId] = Guid.NewGuid().ToString();

      var name = account.GetAttribute( "Accountname" );

      // A blank name falls back to the target's file name: a target "Giro.acc" with suffix " 2"
      // gives "Giro 2".
      account.SetAttribute( "Accountname", ( name.Length > 0 ? name : Path.GetFileNameWithoutExtension( target ) ) + nameSuffix );

      foreach( var record in OwnRecords.SelectMany( r => account.GetElementsByTagName( r ).Cast<XmlElement>() ) )
      {
         // Keys are stored trimmed because Replace looks up trimmed values.
         if( record["ID"] is { } id && id.InnerText.Length > 0 )
            changed[id.InnerText.Trim()] = Guid.NewGuid().ToString();
      }

      // The whole document is searched, so references to these ids change along with the ID fields
      // themselves.
      Replace( document, changed );
      Save( document, target );

      return changed;
   }

   /// <summary>
   /// Points the account in <paramref name="path"/> at the ids that took the place of others, as
   /// <see cref="WriteAsSecond"/> reported them.
   /// </summary>
   public static void Rewrite( string path, IReadOnlyDictionary<string, string> changed )
   {
      var document = Load( path );

      // The file is written only when it referred to one of the ids, so an account with no such
      // reference is left untouched.
      if( Replace( document, changed ) )
         Save( document, path );
   }

   private static XmlDocument Load( string path )
   {
      // No external resources are resolved, and whitespace is kept so the file keeps its layout
      // when written back.
      var document = new XmlDocument { XmlResolver = null, PreserveWhitespace = true };

      using( var stream = Global.StorageProvider.OpenRead( path ) )
         document.Load( stream );

      return document;
   }

   private static void Save( XmlDocument document, string path ) => Global.StorageProvider.WriteFile( path, document.Save );

   /// <summary>Replaces every attribute value and element text that is one of the ids.</summary>
   private static bool Replace( XmlDocument document, IReadOnlyDictionary<string, string> changed )
   {
      var replaced = false;

      foreach( var element in document.GetElementsByTagName( "*" ).Cast<XmlElement>().ToList() )
      {
         foreach( var attribute in element.Attributes.Cast<XmlAttribute>() )
         {
            if( changed.TryGetValue( attribute.Value.Trim(), out var newId ) )
            {
               attribute.Value = newId;
               replaced = true;
            }
         }

         // Only elements whose sole child is text; the whole text is replaced, including
         // whitespace around the id.
         if( element.ChildNodes.Count == 1 && element.FirstChild is XmlText text && changed.TryGetValue( text.Value!.Trim(), out var newText ) )
         {
            text.Value = newText;
            replaced = true;
         }
      }

      return replaced;
   }
}
