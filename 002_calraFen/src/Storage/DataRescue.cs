using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace calraFen.Storage;

/// <summary>
/// Compares the same accounts across several data folders (shared folder, Dropbox, Google Drive and
/// similar), reports the differences and applies the user's resolution.
///
/// <see cref="Compare"/> reads the folders, the rest works on the model, <see cref="Apply"/> is the single
/// place that writes, after the user made the decisions.
/// </summary>
public sealed class DataRescue
{
   /// <summary>
   /// Versions maps each folder holding a copy to that copy's summary. Folder keys ignore case.
   /// </summary>
   public sealed record Account( string FileName, string Name, IReadOnlyDictionary<string, AccountFileSummary> Versions )
   {
      /// <summary>Identifies the account across folders: its file name and the first id one of its copies knows.</summary>
      public string Key => FileName + "|" + Versions.Values.Select( v => v.Id ).FirstOrDefault( i => i != null );

      /// <summary>True if all copies of the account are identical.</summary>
      public bool AllIdentical => Versions.Values.All( v => v.IsIdenticalTo( Versions.Values.First() ) );
   }

   private DataRescue( IReadOnlyList<string> folders, IReadOnlyList<Account> accounts )
   {
      Folders = folders;
      Accounts = accounts;
   }

   /// <summary>
   /// The folders, in the order given: the first one holding a version wins a tie, so the user decides
   /// by the order in which he adds them.
   /// </summary>
   public IReadOnlyList<string> Folders { get; }

   public IReadOnlyList<Account> Accounts { get; }

   /// <summary>True if the folders need no attention at all, the usual case, no notice is raised then.</summary>
   public bool AllIdentical => Accounts.All( a => a.Versions.Count == Folders.Count && a.AllIdentical );

   private static bool HasSharedFiles( string folder )
   {
      var helper = new GlobalHelper();

      return SharedFileNames( helper ).Any( n => Global.StorageProvider.FileExists( Path.Combine( folder, n ) ) );
   }

   /// <summary>The change time of the newest shared file in a folder, null if the folder holds no shared data.</summary>
   private static DateTime? SharedLastChanged( string folder )
   {
      var helper = new GlobalHelper();
      var names = helper.SharedDataFilesVersion6.Append( helper.FileShared ).Select( n => Path.Combine( folder, n ) );
      DateTime? latest = null;

      foreach( var file in names )
      {
         // The File.Exists check matters because File.GetLastWriteTime returns a fixed placeholder
         // date for a missing file instead of throwing.
         if( !Global.StorageProvider.FileExists( file ) || !File.Exists( file ) )
            continue;

         var time = File.GetLastWriteTime( file );

         // A lifted comparison with a null latest is false, so the first time found needs the null
         // check.
         if( ( time > latest ) || ( latest == null ) )
            latest = time;
      }

      return latest;
   }

   public static DataRescue Compare( IReadOnlyList<string> folders )
   {
      var found = new List<(string FileName, string? Id, Dictionary<string, AccountFileSummary> Versions)>();

      foreach( var folder in folders )
      {
         foreach( var summary in AccountFileSummary.ForFolder( folder ) )
         {
            // Copies of the same file name are the same account unless both know an id and the ids differ.
            var match = found.Where( f => string.Equals( f.FileName, summary.FileName, StringComparison.OrdinalIgnoreCase ) )
               .FirstOrDefault( f => ( summary.Id == null ) || ( f.Id == null ) || ( f.Id == summary.Id ) );

            // A default tuple has null Versions, meaning no match. A second copy from a folder
            // already in the match also starts a new account, so one folder never overwrites its
            // own entry.
            if( ( match.Versions == null ) || match.Versions.ContainsKey( folder ) )
            {
               match = (summary.FileName, summary.Id, new Dictionary<string, AccountFileSummary>( StringComparer.OrdinalIgnoreCase ));
               found.Add( match );
            }
            else if( ( match.Id == null ) && ( summary.Id != null ) )
            {
               // A copy without an id takes its identity from the first copy that has one.
               found.Remove( match );
               match = (match.FileName, summary.Id, match.Versions);
               found.Add( match );
            }

            // This works on the stored entry because Versions is a shared reference, even though
            // match is a tuple copy.
            match.Versions[folder] = summary;
         }
      }

      // Accounts are sorted by name, ignoring case in the current culture.
      var accounts = found.Select( f => new Account( f.FileName, f.Versions.Values.First().Name, f.Versions ) ).OrderBy( a => a.Name, StringComparer.CurrentCultureIgnoreCase ).ToList();

      return new DataRescue( folders, accounts );
   }

   /// <summary>
   /// The copy an account should end up as: the newest readable one, the target folder wins a tie, then the folder order.
   /// Falls back to the first copy if nothing readable is left.
   /// </summary>
   public string ProposedSource( Account account, string target )
   {
      var readable = account.Versions.Where( v => !v.Value.Unreadable ).ToList();

      // Compare never makes an account without a version, so First always finds one.
      if( readable.Count == 0 )
         return account.Versions.Keys.First();

      // Max skips null LastEntry values. If every readable copy has none, latest is null, == null
      // matches them all, and the folder order decides.
      var latest = readable.Max( v => v.Value.LastEntry );
      var newest = readable.Where( v => v.Value.LastEntry == latest ).Select( v => v.Key ).ToList();

      return newest.FirstOrDefault( f => Global.IsSameFolder( f, target ) )
          ?? Folders.First( f => newest.Contains( f, StringComparer.OrdinalIgnoreCase ) );
   }

   /// <summary>
   /// The folder the shared data (settings, tags, payees, account assignments) should be taken from:
   /// the folder where it changed most recently. With a single folder holding any of it that one wins.
   /// </summary>
   public string ProposedSharedSource( string target )
   {
      var withShared = Folders.Where( HasSharedFiles ).ToList();

      // With no folder holding shared data, the target is returned.
      if( withShared.Count <= 1 )
         return withShared.FirstOrDefault() ?? target;

      // HasSharedFiles checks other file names than SharedLastChanged, so a folder with shared
      // data can still have no change time.
      var changed = withShared.Select( f => (Folder: f, Changed: SharedLastChanged( f )) ).Where( s => s.Changed != null ).ToList();

      if( changed.Count > 0 )
      {
         var latestChange = changed.Max( s => s.Changed );
         var newest = changed.Where( s => s.Changed == latestChange ).Select( s => s.Folder ).ToList();

         return newest.FirstOrDefault( f => Global.IsSameFolder( f, target ) ) ?? newest[0];
      }

      // No change time known — fall back to where the newest account file lives.
      var source = Accounts.SelectMany( a => a.Versions ).Where( v => !v.Value.Unreadable && v.Value.LastEntry.HasValue )
         .OrderByDescending( v => v.Value.LastEntry ).Select( v => v.Key ).FirstOrDefault() ?? target;

      // The newest account's folder is used only if it also holds shared data.
      return withShared.Contains( source, StringComparer.OrdinalIgnoreCase ) ? source : withShared[0];
   }

   /// <summary>
   /// True if the differing copies of an account can be kept side by side: all of them are readable, not
   /// encrypted and not in the old format, and no folder holding one of them holds an encrypted account.
   /// </summary>
   public bool CanKeepBoth( Account account )
   {
      if( account.AllIdentical )
         return false;

      if( !account.Versions.Values.All( v => !v.Unreadable && !v.Encrypted && !v.Version2 ) )
         return false;

      // An encrypted account of any kind in one of this account's folders blocks keeping both.
      return !Accounts.Any( a => a.Versions.Any( v => v.Value.Encrypted && account.Versions.ContainsKey( v.Key ) ) );
   }

   /// <summary>
   /// Consolidates every account into the target folder from its chosen copy, and the shared data from the
   /// chosen folder merged with that of the others. A file displaced in the target is kept as a backup.
   /// The account list of the target is updated with the files written.
   /// </summary>
   /// <param name="keepBoth">
   /// The keys (<see cref="Account.Key"/>) of the accounts the user decided not to merge: their differing
   /// copies are written beside the chosen one under numbered names.
   /// </param>
   /// <returns>The backups the displaced files were moved to.</returns>
   public IReadOnlyList<string> Apply( string target, IReadOnlyDictionary<string, string> sources, string sharedSource, DateTime today,
                                       IReadOnlyCollection<string>? keepBoth = null )
   {
      var storage = Global.StorageProvider;
      var helper = new GlobalHelper();
      var stamp = StorageFiles.Stamp( today );
      var setAside = new List<string>();
      var produced = new List<string>();
      // The target must exist before anything is copied or listed into it.
      storage.CreateDirectory( target );

      // The shared data of the chosen folder first, then that of the other folders.
      var sharedData = SharedDataMerge.Merge( new[] { sharedSource }.Concat( Folders.Where( f => !Global.IsSameFolder( f, sharedSource ) ) )
         .Select( SharedDataMerge.Read ).ToList() );

      // File names already taken in the target: the accounts it holds and every file in it.
      var taken = new HashSet<string>( StringComparer.OrdinalIgnoreCase );

      // Names of accounts with a copy in the target are reserved even if GetFiles doesn't return
      // them.
      foreach( var account in Accounts.Where( a => a.Versions.Keys.Any( f => Global.IsSameFolder( f, target ) ) ) )
      {
         taken.Add( account.FileName );
      }

      foreach( var name in storage.GetFiles( target, "*" ).Select( Path.GetFileName ) )
      {
         taken.Add( name );
      }

      // The folder each account file in the target came from.
      var inTarget = new Dictionary<string, string>( StringComparer.OrdinalIgnoreCase );

      foreach( var account in Accounts.Where( a => a.Versions.Keys.Any( f => Global.IsSameFolder( f, target ) ) ) )
      {
         inTarget[account.FileName] = target;
      }

      // The copies kept side by side come first: the names they take are not given to the imports below.
      var merged = new List<(string, IReadOnlyDictionary<string, string>, string)>();

      // With keepBoth null, the comparison gives false, so nothing is kept side by side.
      foreach( var account in Accounts.Where( a => keepBoth?.Contains( a.Key ) == true && CanKeepBoth( a ) ) )
      {
         var chosenSource = sources.TryGetValue( account.Key, out var proposed ) ? proposed : ProposedSource( account, target );
         // Null if the chosen folder holds no copy. Then every distinct other copy is written.
         var chosen = account.Versions.GetValueOrDefault( chosenSource );
         var displaced = new List<AccountFileSummary>();
         var second = 2;

         foreach( var version in account.Versions.Where( v => !Global.IsSameFolder( v.Key, chosenSource ) ) )
         {
            if( ( chosen != null ) && version.Value.IsIdenticalTo( chosen ) )
               continue;

            if( displaced.Any( k => version.Value.IsIdenticalTo( k ) ) )
               continue; // identical to an earlier copy already written, no need for a second one.

            displaced.Add( version.Value );

            // Sharing the reservation set reserves the names of the files made before as well.
            var fileName = StorageFiles.NumberedName( Path.GetFileNameWithoutExtension( account.FileName ), Path.GetExtension( account.FileName ), n => taken.Add( n ), true );
            var versionPath = Path.Combine( version.Key, account.FileName );
            // Each extra copy gets the next suffix: the first is " (2)", the next " (3)".
            var changed = AccountCopy.WriteAsSecond( versionPath, Path.Combine( target, fileName ), $" ({second++})" );

            merged.Add( (version.Key, changed, fileName) );
            produced.Add( fileName );
         }
      }

      // Then every account whose chosen copy lies in another folder is copied into the target.
      foreach( var account in Accounts )
      {
         var chosenSource = sources.TryGetValue( account.Key, out var proposed ) ? proposed : ProposedSource( account, target );

         // A source that doesn't hold this account leaves it uncopied.
         if( !account.Versions.ContainsKey( chosenSource ) )
            continue;

         if( Global.IsSameFolder( chosenSource, target ) )
            continue; // already in the target folder.

         var inUse = account.Versions.Keys.Any( f => Global.IsSameFolder( f, target ) );
         // A copy replacing the account's own file in the target keeps its name, and Save backs up
         // the file it displaces. Otherwise the plain name is reserved, or a numbered one if
         // another file already holds it. When inUse is true, taken.Add is not called.
         var fileName = inUse || taken.Add( account.FileName ) ? account.FileName
            : StorageFiles.NumberedName( Path.GetFileNameWithoutExtension( account.FileName ), Path.GetExtension( account.FileName ), n => taken.Add( n ), true );

         Save( Path.Combine( chosenSource, account.FileName ), fileName );
         produced.Add( fileName );

         // This records where the file came from, for the renames applied below.
         inTarget[fileName] = chosenSource;
      }

      // This runs only after the loop above, when inTarget knows every file brought in. The
      // renames from writing a second copy apply to all target files that came from the same
      // folder.
      foreach( var (from, second, _) in merged )
      {
         var ownFiles = inTarget.Where( o => Global.IsSameFolder( o.Value, from ) ).Select( o => o.Key );

         foreach( var f in ownFiles )
         {
            AccountCopy.Rewrite( Path.Combine( target, f ), second );
         }
      }

      // The shared files of the chosen folder.
      if( !Global.IsSameFolder( sharedSource, target ) )
      {
         foreach( var name in SharedFileNames( helper ) )
         {
            var from = Path.Combine( sharedSource, name );

            if( storage.FileExists( from ) )
               Save( from, name );
         }
      }

      // A target with a settings file of the current format gets the current format, otherwise the version 6 one.
      if( storage.FileExists( Path.Combine( target, helper.FileSettings ) ) )
         SharedDataMerge.Write( target, sharedData );
      else
         SharedDataMerge.WriteVersion6( target, sharedData );

      // The account files written are listed, the accounts already in the target get their file name.
      ListAccounts( target, helper, produced.Where( IsXmlFile ).ToList(), true );
      // With append false, only entries already naming this file get their FileName set. Nothing
      // is added.
      ListAccounts( target, helper, Accounts.Where( a => a.Versions.Keys.Any( f => Global.IsSameFolder( f, target ) ) ).Select( a => a.FileName ).Where( IsXmlFile ).ToList(), false );

      // Account files the other folders list outside of any compared folder are listed in the target too.
      var reachable = Global.ReachableAccountFiles( target );

      // These are paths the other folders list outside every compared folder that the target can't
      // yet reach, each taken once.
      var set = Folders.Where( f => !Global.IsSameFolder( f, target ) ).SelectMany( f => Global.ResolveAccountList( f ).Found )
         .Where( p => !Folders.Any( f => Global.IsSameFolder( Path.GetDirectoryName( p ), f ) ) && !reachable.Contains( p ) ).Distinct( StringComparer.OrdinalIgnoreCase ).ToList();

      ListOutside( target, helper, set );

      return setAside;

      // A file displaced in the target is kept as a backup.
      void Save( string from, string fileName )
      {
         // CopyKeepingDisplaced returns null when nothing was displaced.
         var backup = StorageFiles.CopyKeepingDisplaced( storage, from, Path.Combine( target, fileName ), stamp );

         if( backup != null )
            setAside.Add( backup );
      }
   }

   private static IEnumerable<string> SharedFileNames( GlobalHelper helper ) =>
      helper.SettingsAndSharedFilesVersion6.Concat( helper.SettingsAndSharedFiles );

   private static void ListAccounts( string folder, GlobalHelper helper, IReadOnlyList<string> fileNames, bool append = true )
   {
      if( fileNames.Count == 0 )
         return;

      // In the text list, a name counts as listed if any '*'-separated part of a line has that
      // file name. Without append, nothing is added.
      ChangeAccountList( folder, helper, lines => append ? fileNames.Where( n => !lines.Any( l => l.Split( '*' ).Any( p => string.Equals( Path.GetFileName( p.Trim() ), n, StringComparison.OrdinalIgnoreCase ) ) ) ).Select( n => Path.Combine( folder, n ) ) : Array.Empty<string>(), doc =>
      {
         var existing = doc.SelectNodes( "//Account" ).Cast<XmlElement>().ToList();
         var changed = false;

         foreach( var name in fileNames )
         {
            // An entry matches by the file name in any of its three path attributes.
            var match = existing.FirstOrDefault( e => new[] { e.GetAttribute( "FileName" ), e.GetAttribute( "RelativePath" ), e.GetAttribute( "AbsolutePath" ) }
               .Any( p => !string.IsNullOrWhiteSpace( p ) && string.Equals( Path.GetFileName( p ), name, StringComparison.OrdinalIgnoreCase ) ) );

            if( ( match == null ) && !append )
               continue;

            if( match == null )
            {
               match = (XmlElement) doc.DocumentElement!.AppendChild( doc.CreateElement( "Account" ) )!;
               existing.Add( match );
            }
            else if( string.Equals( match.GetAttribute( "FileName" ), name, StringComparison.OrdinalIgnoreCase ) )
               continue;

            // The entry's other attributes are left as they are.
            match.SetAttribute( "FileName", name );
            changed = true;
         }

         return changed;
      } );
   }

   private static void ListOutside( string folder, GlobalHelper helper, IReadOnlyList<string> paths )
   {
      if( paths.Count == 0 )
         return;

      // In the text list, the paths are appended as lines just as given.
      ChangeAccountList( folder, helper, _ => paths, doc =>
      {
         foreach( var p in paths )
         {
            var el = doc.CreateElement( "Account" );
            el.SetAttribute( "AbsolutePath", p );
            doc.DocumentElement!.AppendChild( el );
         }

         return true;
      } );
   }

   private static void ChangeAccountList( string folder, GlobalHelper helper, Func<IReadOnlyList<string>, IEnumerable<string>> addLines,
                                          Func<XmlDocument, bool> change )
   {
      var storage = Global.StorageProvider;
      var xmlFile = Path.Combine( folder, helper.FileAccountListVersion6 );
      var textFile = Path.Combine( folder, helper.FileAccountListTextVersion6 );

      // The text list is used only when there is no XML list. In that case the change delegate
      // never runs.
      if( !storage.FileExists( xmlFile ) && storage.FileExists( textFile ) )
      {
         var lines = new List<string>();

         using( var reader = new StreamReader( storage.OpenRead( textFile ) ) )
         {
            while( reader.ReadLine() is { } line )
               lines.Add( line );
         }

         var added = addLines( lines ).ToList();

         if( added.Count > 0 )
            storage.AppendAllText( textFile, string.Concat( added.Select( l => l + Environment.NewLine ) ) );

         return;
      }

      var doc = new XmlDocument();

      if( storage.FileExists( xmlFile ) )
      {
         using var fileStream = storage.OpenRead( xmlFile );

         doc.Load( fileStream );
      }
      else
         doc.AppendChild( doc.CreateElement( "Accounts" ) );

      // Nothing is written unless the change reports a difference.
      if( change( doc ) )
         storage.WriteFile( xmlFile, doc.Save );
   }

   internal static bool IsXmlFile( string name ) => Path.GetExtension( name ).Equals( ".xml", StringComparison.OrdinalIgnoreCase );
}
