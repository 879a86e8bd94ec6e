using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace EVRALIX.EFDC
{
	/// <summary>
	/// Builds the run log's "Changes Since Last Run" section.
	///
	/// The model's input files are compared against snapshots kept in the model's <c>#runlog\</c> folder:
	///
	/// <list type="bullet">
	/// <item>the base model, taken when a model with a run log is opened, on its first recorded run, or from the source of a Save As;</item>
	/// <item>the previous Save, in <c>#runlog\last_save</c>, refreshed at the end of every save.</item>
	/// </list>
	///
	/// A comparison is only ever reported against a snapshot this folder holds.
	/// </summary>
	public static class RunChangeLog
	{
		private const string BaselineFolder = "baseline";

		/// <summary>The snapshot each Save is compared against, refreshed at the end of every save.</summary>
		private const string SaveSnapshotFolder = "last_save";
		/// <summary>
		/// Each snapshot's manifest holds a "# " time header, then one "value name" line per input
		/// file.
		/// </summary>
		private const string ManifestName = "inputs.manifest";

		/// <summary>Most rows shown in a table of changed values; the rest are counted.</summary>
		private const int MaxValueRows = 200;
		/// <summary>
		/// Above this many groups, added or removed settings are only counted.
		/// </summary>
		private const int MaxKeyNames = 25;
		/// <summary>
		/// A group with more members than this shows their count instead of their names.
		/// </summary>
		private const int MaxMemberNames = 8;

		/// <summary>Snapshot files left behind by earlier versions of the log; deleted after each run.</summary>
		private static readonly string[] RetiredSnapshots = { "last_run.jnp", "last_run.manifest" };

		/// <summary>Snapshot folders left behind by earlier versions of the log; deleted after each run.</summary>
		private static readonly string[] RetiredSnapshotFolders = { "last_run" };

		/// <summary>
		/// Takes the base-model snapshot of an opened model folder that already keeps a run log.
		/// </summary>
		public static void RecordOpen(string workPath)
		{
			try
			{
				if (string.IsNullOrEmpty(workPath) || !Directory.Exists(workPath))
				{
					return;
				}

				// Not an EFDC model folder.
				if (!File.Exists(Path.Combine(workPath, "efdcplus.jnp")))
				{
					return;
				}

				// A folder without a run log is left alone.
				if (!Directory.Exists(Path.Combine(workPath, "#runlog\\")))
				{
					return;
				}

				Capture(workPath, workPath, BaselineFolder);
			}
			catch (Exception)
			{
				// Failing to take the snapshot must not stop the caller.
			}
		}

		/// <summary>
		/// Describes what a run added, removed and changed in the model's input files, against the base model. The first run takes that snapshot instead.
		/// Returns nothing when there is nothing to say.
		/// </summary>
		public static string RecordRun(Model model, string workPath, bool firstRun = false)
		{
			try
			{
				// Runs compare with replace false, so a run never moves the base model. It is only
				// retaken on open, on a seed or by a Save As.
				string report = (firstRun || !HasBaseline(workPath) ? Seed(workPath) : AgainstSnapshot(workPath, BaselineFolder, BaseModel, replace: false));

				// Snapshots kept by earlier versions of the log are no longer read.
				var logFolder = FolderEE.CheckFolder(workPath, "#runlog\\", true);
				if (!string.IsNullOrEmpty(logFolder))
				{
					foreach (var name in RetiredSnapshots)
					{
						Discard(Path.Combine(logFolder, name));
					}

					foreach (var name in RetiredSnapshotFolders)
					{
						DiscardTree(Path.Combine(logFolder, name));
					}
				}

				return report;
			}
			catch (Exception e)
			{
				// The message is escaped because the result is inserted into the HTML log.
				return "<p>The comparison against the base model could not be built: " + Escape(e.Message) + "</p>";
			}
		}

		/// <summary>
		/// Describes what a Save changed against the snapshot taken at the end of the previous save, and refreshes that snapshot.
		/// </summary>
		public static string RecordSave(string savePath, bool firstSaveOfThisModel = false)
		{
			try
			{
				// Folders that are not an EFDC model folder are ignored.
				if (string.IsNullOrEmpty(savePath))
				{
					return string.Empty;
				}

				if (!File.Exists(Path.Combine(savePath, "efdcplus.jnp")))
				{
					return string.Empty;
				}

				// A model saved under a new name starts a save history of its own.
				if (firstSaveOfThisModel)
				{
					// With this snapshot gone, AgainstSnapshot takes a fresh one and reports
					// nothing for this save.
					DiscardTree(Path.Combine(savePath, "#runlog\\", SaveSnapshotFolder));
				}

				return AgainstSnapshot(savePath, SaveSnapshotFolder, PreviousSave, replace: true);
			}
			catch (Exception e)
			{
				return "<p>The save-to-save comparison could not be built: " + Escape(e.Message) + "</p>";
			}
		}

		/// <summary>
		/// Describes the decks and input files of <paramref name="workPath"/> against the named snapshot, and refreshes the snapshot for the next comparison if
		/// <paramref name="replace"/>.
		/// </summary>
		private static string AgainstSnapshot(string workPath, string snapshotName, Func<DateTime, string> since, bool replace)
		{
			if (string.IsNullOrEmpty(workPath) || !Directory.Exists(workPath))
			{
				return string.Empty;
			}

			var logFolder = FolderEE.CheckFolder(workPath, "#runlog\\", true);
			if (string.IsNullOrEmpty(logFolder))
			{
				return string.Empty;
			}

			var snapshot = Path.Combine(logFolder, snapshotName);
			var manifestPath = Path.Combine(snapshot, ManifestName);

			// A snapshot counts as present only by its efdcplus.jnp copy. One that has the copy
			// but no manifest is read as an empty manifest, so every current input file shows as
			// added.
			bool snapshotExists = File.Exists(Path.Combine(snapshot, "efdcplus.jnp"));
			if (!snapshotExists)
			{
				// No earlier copy to compare against: the snapshot taken now is what the next comparison uses.
				if (replace)
				{
					// Only the save snapshot is created here. A missing base model is seeded by
					// RecordRun instead.
					DeckSet.Capture(workPath, snapshot);
					WriteManifest(manifestPath, InputManifest.Build(workPath));
				}

				return string.Empty;
			}

			// This is built once and used both for the report and for the refreshed manifest, so
			// both describe the same state.
			var current = InputManifest.Build(workPath);
			ReadManifest(manifestPath, out var previous, out var takenAt);

			var report = Describe(DeckSet.Compare(snapshot, workPath), InputManifest.Compare(previous, current), since(takenAt), reportOneSidedFiles: true);
			// The snapshot is refreshed only after the report is built. Refreshing it first would
			// compare the folder with itself and report nothing.
			if (replace)
			{
				DeckSet.Capture(workPath, snapshot);
				WriteManifest(manifestPath, current);
			}

			return report;
		}

		/// <summary>
		/// Describes a model saved under a new name against the folder it was saved from, and starts the new folder's run log: a save snapshot of the new folder and,
		/// if <paramref name="baselineFromSource"/>, a base-model snapshot of the source.
		/// </summary>
		public static string RecordSaveAs(string sourcePath, string savePath, bool baselineFromSource = true)
		{
			try
			{
				if (string.IsNullOrEmpty(savePath) || !Directory.Exists(savePath))
				{
					return string.Empty;
				}

				// Saved over itself: the run log stays as it is.
				if (SameFolder(sourcePath, savePath))
				{
					return string.Empty;
				}

				// Whatever run log the target folder held belongs to another model.
				DiscardTree(Path.Combine(savePath, "#runlog\\"));

				if (!File.Exists(Path.Combine(savePath, "efdcplus.jnp")))
				{
					return string.Empty;
				}

				bool haveSource = !string.IsNullOrEmpty(sourcePath) && Directory.Exists(sourcePath) && File.Exists(Path.Combine(sourcePath, "efdcplus.jnp"));

				string report;
				if (haveSource)
				{
					(List<string> Added, List<string> Removed, List<string> Changed) editedFiles = InputManifest.CompareFolders(sourcePath, savePath);
					// A Save As lists only changed files, so files the new folder has extra or
					// lacks are not reported.
					report = Describe(DeckSet.Compare(sourcePath, savePath), editedFiles, "the source model", reportOneSidedFiles: false,
						fileDetails: InputManifest.Details(sourcePath, savePath, editedFiles.Changed));
				}
				else
				{
					report = "<p>The folder this model was saved from has no efdcplus.jnp, so there is nothing to compare this save against.</p>";
				}

				// The new folder's save snapshot is taken even without a source, but the base
				// model only comes from a valid source.
				Capture(savePath, savePath, SaveSnapshotFolder);

				if (baselineFromSource && haveSource)
				{
					Capture(sourcePath, savePath, BaselineFolder);
				}

				return report;
			}
			catch (Exception e)
			{
				return "<p>The comparison against the source model could not be built: " + Escape(e.Message) + "</p>";
			}
		}

		/// <summary>Takes the base-model and save snapshots on the first recorded run of a model.</summary>
		private static string Seed(string workPath)
		{
			if (string.IsNullOrEmpty(workPath) || !Directory.Exists(workPath))
			{
				return string.Empty;
			}

			if (!File.Exists(Path.Combine(workPath, "efdcplus.jnp")))
			{
				return string.Empty;
			}

			// Both snapshots are deleted first, so each holds only what the captures below write.
			DiscardTree(Path.Combine(workPath, "#runlog\\", BaselineFolder));
			DiscardTree(Path.Combine(workPath, "#runlog\\", SaveSnapshotFolder));

			Capture(workPath, workPath, BaselineFolder);
			Capture(workPath, workPath, SaveSnapshotFolder);

			return "<p>This is the first run recorded for this model, so it is the base model that every later entry in this log is reported against.</p>";
		}

		private static bool HasBaseline(string workPath)
		{
			if (string.IsNullOrEmpty(workPath))
			{
				return false;
			}

			// A base-model folder without its efdcplus.jnp copy counts as missing, and the next
			// run seeds a new one.
			return File.Exists(Path.Combine(workPath, "#runlog\\", BaselineFolder, "efdcplus.jnp"));
		}

		/// <summary>
		/// Takes a snapshot of the decks in <paramref name="contentFolder"/> into folder <paramref name="snapshotName"/> of <paramref name="snapshotRoot"/>'s
		/// <c>#runlog</c>, with a manifest of its input files.
		/// </summary>
		private static void Capture(string contentFolder, string snapshotRoot, string snapshotName)
		{
			if (string.IsNullOrEmpty(contentFolder) || !Directory.Exists(contentFolder))
			{
				return;
			}

			var logFolder = FolderEE.CheckFolder(snapshotRoot, "#runlog\\", true);
			if (string.IsNullOrEmpty(logFolder))
			{
				return;
			}

			var snapshot = Path.Combine(logFolder, snapshotName);

			DeckSet.Capture(contentFolder, snapshot);
			WriteManifest(Path.Combine(snapshot, ManifestName), InputManifest.Build(contentFolder));
		}

		/// <summary>
		/// Describes the efdcplus.jnp <paramref name="deck"/> and the file differences as one block, against the save taken at <paramref name="takenAt"/>.
		/// </summary>
		public static string Describe(DeckDiff deck, (List<string> Added, List<string> Removed, List<string> Changed) files, DateTime takenAt)
		{
			// The deck is wrapped as a single efdcplus.jnp entry, marked as present on both sides.
			return Describe(new List<DeckFileDiff> { new DeckFileDiff("efdcplus.jnp", deck, false, false) }, files, PreviousSave(takenAt), reportOneSidedFiles: true);
		}

		/// <summary>The state a save is reported against.</summary>
		private static string PreviousSave(DateTime takenAt)
		{
			// A default time means the manifest had no readable header.
			return takenAt == default ? "the previous save" : "the save on " + Stamp(takenAt);
		}

		/// <summary>The state a run is reported against.</summary>
		private static string BaseModel(DateTime takenAt)
		{
			return takenAt == default ? "the base model" : "the base model, as it stood on " + Stamp(takenAt);
		}

		private static string Stamp(DateTime when)
		{
			// The invariant culture keeps the stamp the same on every machine.
			return when.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Describes the deck and file differences as one block. Empty when nothing differs. <paramref name="since"/> names what the comparison was against.
		/// Added and removed files are listed only if <paramref name="reportOneSidedFiles"/>.
		/// </summary>
		public static string Describe(IReadOnlyList<DeckFileDiff> decks, (List<string> Added, List<string> Removed, List<string> Changed) files, string since, bool reportOneSidedFiles, IReadOnlyDictionary<string, string> fileDetails = null)
		{
			bool decksChanged = false;
			foreach (var deck in decks)
			{
				if (deck.Any)
				{
					decksChanged = true;
					break;
				}
			}

			// Changed files always count; added or removed files count only when they are to be
			// listed.
			bool filesChanged = files.Changed.Count > 0 || (reportOneSidedFiles && (files.Added.Count > 0 || files.Removed.Count > 0));

			var html = new StringBuilder();
			if (!decksChanged && !filesChanged)
			{
				return String.Empty;
			}

			html.Append("<p><b>Changes since ").Append(since).Append("</b></p>");
			foreach (var deck in decks)
			{
				AppendDeck(html, deck);
			}

			if (filesChanged)
			{
				html.Append("<p><u>Input files</u></p><ul>");
				AppendChangedFiles(html, files.Changed, fileDetails);
				if (reportOneSidedFiles)
				{
					AppendFileLine(html, "added", files.Added);
					AppendFileLine(html, "removed", files.Removed);
				}

				html.Append("</ul>");
			}

			return html.ToString();
		}

		private static void AppendDeck(StringBuilder html, DeckFileDiff deck)
		{
			if (!deck.Any)
			{
				return;
			}

			html.Append("<p><u>").Append(Escape(deck.Name)).Append("</u></p>");
			if (deck.OnlyInCurrent)
			{
				html.Append("<p>This deck is new; the model did not have it before.</p>");
				return;
			}

			if (deck.OnlyInPrevious)
			{
				html.Append("<p>This deck is gone; the model no longer writes it.</p>");
				return;
			}

			if (deck.Diff.VersionMoved)
			{
				html.Append("<p>Written by EE ").Append(Escape(Blank(deck.Diff.VersionBefore))).Append(" &rarr; ").Append(Escape(Blank(deck.Diff.VersionAfter))).Append(".</p>");
			}

			AppendValueTable(html, deck.Diff.Changed);
			if (deck.Diff.Added.Count > 0 || deck.Diff.Removed.Count > 0)
			{
				AppendKeyList(html, "Settings added", deck.Diff.Added);
				AppendKeyList(html, "Settings removed", deck.Diff.Removed);
				html.Append("<p>A setting appears or disappears when a module is switched on or off, or when the deck format moves between EE builds. It is the "
					+ "schema rather than an edit unless a value you set went with it.</p>");
			}
		}

		/// <summary>
		/// The changed settings as a table, one setting or group of settings per row, with what it was and what it is.
		/// </summary>
		private static void AppendValueTable(StringBuilder html, List<DeckChange> changes)
		{
			if (changes.Count == 0)
			{
				return;
			}

			// Changes on modules that are switched off are counted, not listed.
			var rows = new List<DeckChangeGroup>();
			int inactive = 0;
			foreach (var group in DeckChangeGrouping.Group(changes, true))
			{
				if (group.Inactive)
				{
					// This adds the group's setting count, so the note counts settings, not rows.
					inactive += group.Count;
				}
				else
				{
					rows.Add(group);
				}
			}

			if (rows.Count > 0)
			{
				html.Append("<table border=\"0\" cellpadding=\"2\" cellspacing=\"0\">");
				html.Append("<tr><td><u>Setting</u></td><td><u>Was</u></td><td><u>Now</u></td></tr>");
				// For example, 250 rows show the first 200, then "and 50 more settings".
				int shown = Math.Min(rows.Count, MaxValueRows);
				for (int i = 0; i < shown; i++)
				{
					AppendValueRow(html, rows[i]);
				}

				html.Append("</table>");
				if (rows.Count > shown)
				{
					html.Append("<p>and ").Append(rows.Count - shown).Append(" more settings.</p>");
				}
			}

			if (inactive > 0)
			{
				html.Append("<p>").Append(inactive).Append(inactive == 1 ? " setting on a module that is" : " settings on modules that are")
					.Append(" switched off also moved, and are left out: EE rewrites them with the rest, but the run cannot read them.</p>");
			}
		}

		private static void AppendValueRow(StringBuilder html, DeckChangeGroup row)
		{
			html.Append("<tr><td>").Append(Escape(row.Path));
			if (row.IsGroup)
			{
				html.Append("<br>&nbsp;&nbsp;").Append(Escape(Members(row)));
			}

			html.Append("</td><td>").Append(Escape(row.Before)).Append("</td><td><b>").Append(Escape(row.After)).Append("</b></td></tr>");
		}

		private static string Members(DeckChangeGroup row)
		{
			// For example, 12 members with the noun "cells" give "12 cells", while a noun not
			// ending in "s" gives "12 keys".
			return row.Members.Count <= MaxMemberNames ? String.Join(", ", row.Members) : row.Members.Count + (row.MemberNoun.EndsWith("s", StringComparison.Ordinal) ? " " + row.MemberNoun : " keys");
		}

		private static void AppendKeyList(StringBuilder html, string label, List<DeckChange> keys)
		{
			if (keys.Count == 0)
			{
				return;
			}

			var groups = DeckChangeGrouping.Group(keys, false);
			// The limit is on groups, but the count shown is of keys: 30 groups covering 90 keys
			// print "90 keys".
			if (groups.Count > MaxKeyNames)
			{
				html.Append("<p>").Append(label).Append(": ").Append(keys.Count).Append(" keys.</p>");
				return;
			}

			html.Append("<p>").Append(label).Append(": ");
			for (int i = 0; i < groups.Count; i++)
			{
				if (i > 0)
				{
					html.Append(", ");
				}

				html.Append(Escape(groups[i].Path));
				if (groups[i].IsGroup)
				{
					html.Append(" (").Append(Escape(Members(groups[i]))).Append(')');
				}
			}

			html.Append("</p>");
		}

		private static void AppendChangedFiles(StringBuilder html, List<string> names, IReadOnlyDictionary<string, string> details)
		{
			if (names.Count == 0)
			{
				return;
			}

			// Without details for any of the files they are listed on one line; otherwise each file gets a line of its own.
			bool anyDetail = false;
			if (details != null)
			{
				foreach (var name in names)
				{
					if (details.ContainsKey(name))
					{
						anyDetail = true;
						break;
					}
				}
			}

			if (!anyDetail)
			{
				AppendFileLine(html, "changed", names);
				return;
			}

			foreach (var name in names)
			{
				html.Append("<li>changed: ").Append(Escape(name));
				// A file without a detail still gets a line of its own here.
				if (details.TryGetValue(name, out var detail))
				{
					html.Append(" &mdash; ").Append(Escape(detail));
				}

				html.Append("</li>");
			}
		}

		private static void AppendFileLine(StringBuilder html, string verb, List<string> names)
		{
			if (names.Count == 0)
			{
				return;
			}

			// All the names go into one list item, escaped as one string.
			html.Append("<li>").Append(verb).Append(": ").Append(Escape(String.Join(", ", names))).Append("</li>");
		}

		private static void WriteManifest(string path, SortedDictionary<string, string> manifest)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			var text = new StringBuilder();
			// Local time is written in the same invariant format as Stamp, so ReadManifest can
			// parse it back.
			text.Append("# ").Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)).Append('\n');
			foreach (var entry in manifest)
			{
				// The value comes first, then the name. ReadManifest splits at the first space, so
				// file names may hold spaces but values must not.
				text.Append(entry.Value).Append(' ').Append(entry.Key).Append('\n');
			}

			File.WriteAllText(path, text.ToString());
		}

		/// <summary>Reads a snapshot's manifest, and the time it was written from its header line.</summary>
		private static void ReadManifest(string path, out SortedDictionary<string, string> manifest, out DateTime takenAt)
		{
			// File names match case-insensitively, and a name listed twice keeps its last value.
			manifest = new SortedDictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			takenAt = default;
			if (!File.Exists(path))
			{
				return;
			}

			foreach (var line in File.ReadLines(path))
			{
				if (line.Length == 0)
				{
					continue;
				}

				if (line[0] == '#')
				{
					// The header line holds the time the manifest was written.
					DateTime.TryParse(line.Substring(1).Trim(), CultureInfo.InvariantCulture, DateTimeStyles.None, out takenAt);
					continue;
				}

				int separator = line.IndexOf(' ');
				// Lines with no space, a leading space or nothing after the space are skipped.
				if (separator > 0 && separator < line.Length - 1)
				{
					manifest[line.Substring(separator + 1)] = line.Substring(0, separator);
				}
			}
		}

		private static bool SameFolder(string left, string right)
		{
			if (String.IsNullOrEmpty(left) || String.IsNullOrEmpty(right))
			{
				return false;
			}

			try
			{
				// Trailing separators are trimmed so "C:\m\" and "C:\m" match, and case is
				// ignored.
				return String.Equals(Path.GetFullPath(left).TrimEnd(Path.DirectorySeparatorChar), Path.GetFullPath(right).TrimEnd(Path.DirectorySeparatorChar), StringComparison.OrdinalIgnoreCase);
			}
			catch (ArgumentException)
			{
				return false;
			}
		}

		private static void Discard(string path)
		{
			// A file or folder that cannot be deleted is left in place, and the caller carries on.
			try
			{
				if (File.Exists(path))
				{
					File.Delete(path);
				}
			}
			catch (IOException)
			{
			}
			catch (UnauthorizedAccessException)
			{
			}
		}

		private static void DiscardTree(string path)
		{
			try
			{
				if (Directory.Exists(path))
				{
					Directory.Delete(path, true);
				}
			}
			catch (IOException)
			{
			}
			catch (UnauthorizedAccessException)
			{
			}
		}

		private static string Blank(string value)
		{
			return !String.IsNullOrEmpty(value) ? value : "an unknown version";
		}

		private static string Escape(string value)
		{
			// The "&" is replaced first so the entities added for "<" and ">" are not escaped
			// again.
			return String.IsNullOrEmpty(value) ? String.Empty : value.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
		}
	}
}
