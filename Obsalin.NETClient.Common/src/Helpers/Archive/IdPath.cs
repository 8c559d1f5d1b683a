/*
 * Holds a path of archive entry ids as an immutable value type backed by one int array that is
 * never written after the path is built. Append, Subpath, parsing and ArcPath conversion each
 * build a fresh array and hand it to the private constructor without copying. The public
 * constructors copy the caller's array, so later outside changes cannot reach the path. A null
 * array and a zero-length array both mean the empty path, and Length, IsEmpty, Equals and
 * GetHashCode treat them alike. The formatter writes a separator before every id and the parsers
 * skip empty segments, so decimal output parses back to the same ids.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

// ReSharper disable InconsistentNaming

namespace Obsalin.NETClient.Common.Helpers.Archive
{
    /// <summary>
    ///     Une struct contenant une liste immuttable de nombre entiers.
    /// </summary>
    public struct IdPath :
        IReadOnlyList<int>,
        IEquatable<IdPath>,
        IFormattable
    {
        /// <summary>
        ///     L'identifiant de l'archive racine.
        /// </summary>
        public static readonly int RootId = 1;

        /// <summary>
        ///     Représente un chemin vide.
        /// </summary>
        public static readonly IdPath Empty = new IdPath();

        /// <summary>
        ///     Les ID du chemin.
        /// </summary>
        private readonly int[] _ids;

        /// <summary>
        ///     Initialise une nouvelle instance de la <see cref="IdPath" /> struct.
        /// </summary>
        /// <param name="id">Un premier identifiant.</param>
        public IdPath(int id)
        {
            // For a single argument this overload wins over the params constructor, so new
            // IdPath(1) allocates a one-element array with no extra copy.
            _ids = new[] { id };
        }

        /// <summary>
        ///     Initialise une nouvelle instance de la <see cref="IdPath" /> struct.
        /// </summary>
        /// <param name="id1">Un premier identifiant.</param>
        /// <param name="id2">Un second identifiant.</param>
        public IdPath(int id1, int id2)
        {
            _ids = new[] { id1, id2 };
        }

        /// <summary>
        ///     Initialise une nouvelle instance de la <see cref="IdPath" /> struct.
        /// </summary>
        /// <param name="id1">Un premier identifiant.</param>
        /// <param name="id2">Un second identifiant.</param>
        /// <param name="id3">Un troisième identifiant.</param>
        public IdPath(int id1, int id2, int id3)
        {
            _ids = new[] { id1, id2, id3 };
        }

        /// <summary>
        ///     Initialise une nouvelle instance de la <see cref="IdPath" /> struct.
        /// </summary>
        /// <param name="ids">Les identifiants.</param>
        public IdPath(params int[] ids)
        {
            // Null or no ids leave the array null, which is the same state as Empty and
            // default(IdPath).
            if ((ids == null) || (ids.Length == 0))
            {
                _ids = null;
                return;
            }

            // Copies the argument so later writes to the caller's array cannot alter this path:
            // after new IdPath(arr) and arr[0] = 9, the path keeps its old first id.
            _ids = new int[ids.Length];
            Array.Copy(ids, _ids, ids.Length);
        }

        /// <summary>
        ///     Initialise une nouvelle instance de la <see cref="IdPath" /> struct.
        /// </summary>
        /// <param name="ids">Les identifiants.</param>
        /// <param name="copy">
        ///     Lorsqu'elle est vrai, indique que le tableau doit être copié dans cette instance. Sine, indique
        ///     que le tableau d'origine doit être utilisé.
        /// </param>
        private IdPath(int[] ids, bool copy)
        {
            // With copy set, a null array stays null, and any other array, even a zero-length one,
            // is cloned.
            if (copy)
            {
                if (ids != null)
                {
                    _ids = new int[ids.Length];
                    Array.Copy(ids, _ids, ids.Length);
                }
                else
                {
                    _ids = null;
                }
            }
            else
            {
                // Adopts the array as it is. Every caller in this file passes an array it has just
                // allocated and keeps no other reference to, and that is what keeps the path
                // immutable.
                _ids = ids;
            }
        }

        /// <summary>
        ///     Indique si un chemin de fichier est égal à cette instance de l'IdPath
        /// </summary>
        /// <param name="other">Un autre chemin.</param>
        public bool Equals(IdPath other)
        {
            // A null array and a zero-length array (the result of parsing a string made only of
            // separators) both count as empty and compare equal here.
            if ((Length == 0) && (other.Length == 0))
                return true;

            // Compares lengths first, then every id in order, so [1,5] and [5,1] are different
            // paths.
            if (Length != other.Length)
                return false;
            int count = Length;
            for (int i = 0; i < count; i++)
                if (this[i] != other[i])
                    return false;
            return true;
        }

        /// <summary>
        /// Convertit une ArcPath en IdPath.
        /// </summary>
        /// <param name="path">Le chemin de l'archive à convertir.</param>
        /// <returns>Une nouvelle instance de la <see cref="IdPath"/> struct.</returns>
        public static IdPath FromArcPath(EloixClient.IndexServer.ArcPath path)
        {
            // A null ArcPath, a null inner array or zero entries all give Empty instead of
            // throwing.
            if (path?.path == null || path.path.Length == 0)
                return Empty;

            int[] result = new int[path.path.Length];

            // Takes each entry's id in order; the array is new and unshared, so it is handed over
            // without a second copy.
            for (int i = 0; i < path.path.Length; i++)
                result[i] = path.path[i].id;

            return new IdPath(result, false);
        }

        /// <summary>
        ///     Retourne une chaine de caractère qui représente le chemin de l'objet actuel.
        /// </summary>
        /// <param name="format">
        ///     Un caractère qui indique le format de sortie.
        ///     <list type="bullet">
        ///         <item>
        ///             <term>p</term>
        ///             <description>Retourne un chemin présenté comme un chemin d'accès dans un système UNIX.</description>
        ///         </item>
        ///         <item>
        ///             <term>h/H</term>
        ///             <description>
        ///                 Retourne un chemin présenté comme un chemin d'accès dans un système UNIX où les ID ont
        ///                 étés convertis en hexa.
        ///             </description>
        ///         </item>
        ///         <item>
        ///             <term>s</term>
        ///             <description>Retourne un chemin où chaque identifiant est séparé par un ¶.</description>
        ///         </item>
        ///         <item>
        ///             <term>x/X</term>
        ///             <description>Retourne un chemin où les identifiant sont séparés par un ¶ convertis en hexa.</description>
        ///         </item>
        ///     </list>
        /// </param>
        /// <param name="formatProvider">Permet du formater la chaine de retour en prenant en compte les paramètres régionaux.</param>
        /// <returns>
        ///     Une chaine de caractère qui représente le chemin de l'objet actuel.
        /// </returns>
        /// <exception cref="ArgumentException">Le format n'est pas valide.</exception>
        public string ToString(string format, IFormatProvider formatProvider)
        {
            // ToString() relies on these fallbacks: it passes both arguments as null and gets
            // format 's' with the current culture.
            if (format == null)
                format = "s";
            if (formatProvider == null)
                formatProvider = CultureInfo.CurrentCulture;
            // Only the six single-character codes are accepted, and the match is case sensitive,
            // so 'S', 'P' or 'pp' end in the ArgumentException below.
            if (format.Length == 1)
            {
                switch (format)
                {
                    // For [1,5,26]: 's' gives ¶1¶5¶26, 'p' gives /1/5/26, 'h' gives /1/5/1a and
                    // 'X' gives ¶1¶5¶1A; an empty path gives an empty string for every valid code.
                    case "s":
                        return FormatPath('¶', "D", formatProvider);
                    case "p":
                        return FormatPath('/', "D", formatProvider);
                    case "h":
                        return FormatPath('/', "x", formatProvider);
                    case "H":
                        return FormatPath('/', "X", formatProvider);
                    case "x":
                        return FormatPath('¶', "x", formatProvider);
                    case "X":
                        return FormatPath('¶', "X", formatProvider);
                }
            }
            throw new ArgumentException("The given format is invalid.");
        }


        /// <summary>
        ///     Obtient le nombre d'élément dans la liste.
        /// </summary>
        /// <value></value>
        int IReadOnlyCollection<int>.Count => Length;

        /// <summary>
        ///     Accesseur de l'ID à l'index donné.
        /// </summary>
        /// <param name="index">L'index de l'identifiant</param>
        /// <value>L'identifiant à l'index donné.</value>
        /// <exception cref="ArgumentOutOfRangeException">This instance is empty.</exception>
        public int this[int index] => (_ids != null) ? _ids[index] : throw new ArgumentOutOfRangeException(nameof(index));

        /// <summary>
        ///     Retourne un énumérateur qui itère à travers les entiers
        ///     de la liste.
        /// </summary>
        /// <returns></returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }



        /// <summary>
        ///     Retourne un énumérateur qui itère à travers les entiers
        ///     de la liste.
        /// </summary>
        /// <returns></returns>
        IEnumerator<int> IEnumerable<int>.GetEnumerator() { return GetEnumerator(); }

        /// <summary>
        ///     Obtient l'ID de l'entrée dans l'un des chemins d'accès n.
        ///     En effet, Lorsqu'un entrée est présente en plusieurs endroits, il est possible
        ///     de récupérer le chemin d'accès le plus court.
        /// </summary>
        /// <value>L'ID de l'entrée dans l'un des chemins d'accès de l'archive ou -1.</value>
        public int EntryId
        {
            get
            {
                // For [1,5,12] this returns 12. An empty path returns -1 rather than throwing
                // through the indexer.
                if (Length <= 0)
                    return -1;

                return this[Length - 1];
            }
        }

        /// <summary>
        ///     Indique que le chemin est vide.
        /// </summary>
        /// <value><c>true</c> Lorsque le chemin est vide, <c>false</c> autrement.</value>
        public bool IsEmpty => (_ids == null) || (_ids.Length == 0);

        /// <summary>
        ///     Indique que ce chemin n'est pas un chemin absolut. Un chemin absolut commence par
        ///     l'ID 1 pour l'archive racine.
        /// </summary>
        /// <value><c>true</c> si [is relative]; otherwise, <c>false</c>.</value>
        public bool IsRelative => (Length >= 1) && (_ids[0] != RootId);

        /// <summary>
        ///     Obtient le nombre d'élément dans ce chemin d'accès.
        /// </summary>
        /// <value>Le nombre d'élément dans le chemin actuel..</value>
        public int Length => (_ids == null) ? 0 : _ids.Length;

        /// <summary>
        ///     Indique si deux chemins de fichiers sont identique.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns><c>true</c> si le chemin de gauche égal celui de droite; otherwise, <c>false</c>.</returns>
        public static bool operator ==(IdPath left, IdPath right) { return left.Equals(right); }

        /// <summary>
        ///     Indique si deux chemins de fichiers ne sont pas identique.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns><c>true</c> si le chemin de gauche n'égal pas celui de droite; otherwise, <c>false</c>.</returns>
        public static bool operator !=(IdPath left, IdPath right) { return !left.Equals(right); }

        /// <summary>
        ///     Converti un chemin en instance de <see cref="IdPath" />
        /// </summary>
        /// <param name="path">Le chemin d'origine.</param>
        /// <param name="separator">Le caractère utilisé pour séparer les identifiants.</param>
        /// <returns>Le résultat de la conversion.</returns>
        /// <exception cref="System.FormatException">
        ///     Le chemin spécifié est nul ou Un des ID du chemin n'est pas valide.
        /// </exception>
        /// <exception cref="System.FormatException">Un des ID du chemin n'est pas valide.</exception>
        public static IdPath Parse(string path, char separator = '¶')
        {
            // Parse rejects both null and an empty string, whereas TryParse fails only on null and
            // turns an empty string into an empty path.
            if (string.IsNullOrEmpty(path))
                throw new FormatException("path is null or empty");

            // Makes a single pass over the string; s marks where the pending segment starts.
            List<int> ids = new List<int>();
            int s = 0;

            for (int i = 0; i < path.Length; i++)
            {
                if (path[i] == separator)
                {
                    int length = i - s;
                    // Zero-length segments, from a leading separator or two separators in a row,
                    // are skipped, so ¶1¶5, 1¶5 and 1¶¶5 all give [1,5].
                    if (length > 0)
                    {
                        // Each segment is read by int.TryParse with default number styles and the
                        // current culture, so an optional sign and surrounding spaces are accepted
                        // and the text is read as decimal; a hex segment such as 1a fails. The
                        // offset in the message is the segment's start in the string.
                        if (!int.TryParse(path.Substring(s, length), out int number))
                            throw new FormatException($"The id at {s} is not a valid id.");

                        ids.Add(number);
                    }

                    // Moves the segment start just past the separator.
                    s = i + 1;
                }
            }

            // Picks up the last segment after the final separator. When the string ends with a
            // separator, s equals the length and nothing is added.
            if (s != path.Length)
            {
                if (!int.TryParse(path.Substring(s), out int number))
                    throw new FormatException($"The id at {s} is not a valid id.");

                ids.Add(number);
            }

            // A string made only of separators ends here with a zero-length array, which still
            // counts as empty and equals Empty.
            return new IdPath(ids.ToArray(), false);
        }

        /// <summary>
        ///     Converti un chemin en instance de <see cref="IdPath" />
        /// </summary>
        /// <param name="path">Le chemin d'origine.</param>
        /// <param name="idPath">Le résultat de la conversion.</param>
        /// <returns><c>true</c> Lorsque la conversion à réussie, <c>false</c> autrement.</returns>
        public static bool TryParse(string path, out IdPath idPath)
        {
            // Defaults to ¶, the separator written by the 's' and 'x' formats.
            return TryParse(path, '¶', out idPath);
        }


        /// <summary>
        ///     Converti un chemin en instance de <see cref="IdPath" />
        /// </summary>
        /// <param name="path">Le chemin d'origine.</param>
        /// <param name="separator">Le caractère utilisé pour séparer les identifiants.</param>
        /// <param name="idPath">Le résultat de la conversion.</param>
        /// <returns><c>true</c> Lorsque la conversion à réussie, <c>false</c> autrement.</returns>
        public static bool TryParse(string path, char separator, out IdPath idPath)
        {
            // Only null fails at this point; an empty string runs through the loop and succeeds
            // with an empty path.
            if (path == null)
            {
                idPath = Empty;
                return false;
            }

            List<int> ids = new List<int>();
            int s = 0;

            for (int i = 0; i < path.Length; i++)
            {
                if (path[i] == separator)
                {
                    int length = i - s;
                    // Applies the same rule as Parse: empty segments between separators are
                    // skipped rather than rejected.
                    if (length != 0)
                    {
                        // A bad segment ends the call with Empty and false, and the ids gathered
                        // so far are dropped.
                        if (!int.TryParse(path.Substring(s, length), out var number))
                        {
                            idPath = Empty;
                            return false;
                        }

                        ids.Add(number);
                    }

                    s = i + 1;
                }
            }

            // Same trailing-segment rule as Parse: nothing remains when the string ends with a
            // separator.
            if (s != path.Length)
            {
                if (!int.TryParse(path.Substring(s), out var number))
                {
                    idPath = Empty;
                    return false;
                }

                ids.Add(number);
            }

            idPath = new IdPath(ids.ToArray(), false);
            return true;
        }


        /// <summary>
        ///     Retourne un énumérateur qui itère à travers les entiers
        ///     de la liste.
        /// </summary>
        /// <returns></returns>
        public Enumerator GetEnumerator()
        {
            // foreach over an IdPath variable binds to this struct enumerator directly without
            // boxing; the explicit interface versions box it.
            return new Enumerator(this);
        }

       

        /// <summary>
        ///     Indique si cet objet est identique à l'objet spécifié.
        /// </summary>
        /// <param name="obj">Un autre objet.</param>
        /// <returns>
        ///     <c>true</c> Lorsque l'objet spécifié est identique à cette instance; otherwise,
        ///     <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            // Only a boxed IdPath can match; null or any other type is unequal.
            return (obj is IdPath) && Equals((IdPath)obj);
        }

        /// <summary>
        ///     Retourne le code de hachage.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        public override int GetHashCode()
        {
            // Seeds the hash with the length and folds in each id with factor 397. For [1,5]: r =
            // 2, then 2*397+1 = 795, then 795*397+5 = 315620. Empty paths give 0 whether the array
            // is null or zero-length, in line with Equals.
            int r = Length;
            for (int i = 0; i < Length; i++)
                r = (r * 397) + this[i];
            return r;
        }

        /// <summary>
        ///     Retourne une chaine de caractère qui représente l'objet actuel.
        /// </summary>
        /// <returns>
        ///     Une chaine de caractère qui représente l'objet actuel.
        /// </returns>
        public override string ToString() {  return ToString(null, null); }

        /// <summary>
        ///     Ajoute un id supplémentaire à la fin de ce chemin et retourne un nouveau
        ///     chemin.
        /// </summary>
        /// <param name="id">L'id à ajouter à la fin du chemin.</param>
        /// <returns>
        ///     Une nouvelle instance de la <see cref="IdPath" /> struct.
        /// </returns>
        public IdPath Append(int id)
        {
            // Also works on the empty path, where Length is 0, the copy is skipped and the result
            // is just [id]. For example, [1,5].Append(12) gives [1,5,12].
            int[] result = new int[Length + 1];
            if (_ids != null)
                Array.Copy(_ids, result, Length);
            result[Length] = id;
            return new IdPath(result, false);
        }

        /// <summary>
        ///     Ajoute id supplémentaires à la fin de ce chemin et retourne un nouveau
        ///     chemin.
        /// </summary>
        /// <param name="id1">L'id 1 à ajouter à la fin du chemin.</param>
        /// <param name="id2">L'id 2 à ajouter à la fin du chemin.</param>
        /// <returns>
        ///     Une nouvelle instance de la <see cref="IdPath" /> struct.
        /// </returns>
        public IdPath Append(int id1, int id2)
        {
            // Same pattern as the single-id overload; the new ids follow the copied ones in
            // argument order.
            int[] result = new int[Length + 2];
            if (_ids != null)
                Array.Copy(_ids, result, Length);
            result[Length] = id1;
            result[Length + 1] = id2;
            return new IdPath(result, false);
        }

        /// <summary>
        ///     Ajoute id supplémentaires à la fin de ce chemin et retourne un nouveau
        ///     chemin.
        /// </summary>
        /// <param name="id1">L'id 1 à ajouter à la fin du chemin.</param>
        /// <param name="id2">L'id 2 à ajouter à la fin du chemin.</param>
        /// <param name="id3">L'id 3 à ajouter à la fin du chemin.</param>
        /// <returns>
        ///     Une nouvelle instance de la <see cref="IdPath" /> struct.
        /// </returns>
        public IdPath Append(int id1, int id2, int id3)
        {
            int[] result = new int[Length + 3];
            if (_ids != null)
                Array.Copy(_ids, result, Length);
            result[Length] = id1;
            result[Length + 1] = id2;
            result[Length + 2] = id3;
            return new IdPath(result, false);
        }

        /// <summary>
        ///     Ajoute les id spécifiés à la fin de ce chemin et retourne un nouveau
        ///     chemin.
        /// </summary>
        /// <param name="ids">Les id à ajouter à la fin du chemin.</param>
        /// <returns>
        ///     Une nouvelle instance de la <see cref="IdPath" /> struct.
        /// </returns>
        public IdPath Append(params int[] ids)
        {
            // On an empty path the public constructor copies ids, so the result never shares the
            // caller's array; null or no ids then give an empty path.
            if (Length == 0)
                return new IdPath(ids);

            // On ajoute rien, on retourne le chemin actuel sans copie supplémentaires.
            if ((ids == null) || (ids.Length == 0))
                return this;

            // Concatenates into a new array: [1,5] with {7,8,9,10} gives [1,5,7,8,9,10].
            int[] result = new int[Length + ids.Length];
            if (_ids != null)
                Array.Copy(_ids, result, Length);

            // Copies the caller's ids into the tail, so the result does not alias that array.
            Array.Copy(ids, 0, result, Length, ids.Length);

            return new IdPath(result, false);
        }

        /// <summary>
        ///     Ajoute le chemin spécifié à la fin de ce chemin et retourne un nouveau
        ///     chemin.
        /// </summary>
        /// <param name="other">Le chemin à ajouter à la fin de ce chemin./</param>
        /// <returns>
        ///     Une nouvelle instance de la <see cref="IdPath" /> struct.
        /// </returns>
        public IdPath Append(IdPath other)
        {
            // Accepts only an empty path or a relative one (first id other than RootId): [1,5]
            // plus [7,8] gives [1,5,7,8], while [1,5] plus [1,7] throws.
            if (!other.IsEmpty && !other.IsRelative)
            {
                throw new ArgumentException(
                    "The other path must be a relative path. Appending an absolute path will always result in an invalid path.");
            }

            // The params overload either returns a path that already exists or copies these ids
            // into a new array, so the two paths never share storage.
            return Append(other._ids);
        }

        /// <summary>
        /// Ajoute un chemin en instance de <see cref="EloixClient.IndexServer.ArcPath"/> à la fin de ce chemin et retourne un nouveau
        ///     chemin.
        /// </summary>
        /// <param name="path">Le chemin à ajouter à la fin de ce chemin./</param>
        /// <returns>
        ///     Une nouvelle instance de la <see cref="IdPath" /> struct.
        /// </returns>
        public IdPath Append(EloixClient.IndexServer.ArcPath path)
        {
            // No relative-path check is made here, unlike the IdPath overload; a null or empty
            // ArcPath returns this path unchanged.
            if (path?.path == null || path.path.Length == 0)
                return this;

            // An empty path just becomes the converted ArcPath.
            if (Length == 0)
                return FromArcPath(path);

            // Copies the current ids, then writes each entry's id after them in order.
            int len = Length;
            int[] result = new int[len + path.path.Length];
            Array.Copy(_ids, result, len);

            for (int i = 0; i < path.path.Length; i++)
                result[i + len] = path.path[i].id;

            return new IdPath(result, false);
        }

        /// <summary>
        ///     Détermine si l'id se trouve dans le chemin d'accès actuel.
        /// </summary>
        /// <param name="id">L'ID à rechercher.</param>
        /// <returns>
        ///     <c>true</c> Lorsque l'id se trouve dans ce chemin, <c>false</c> autrement.
        /// </returns>
        public bool Contains(int id) { return IndexOf(id) >= 0; }

       

        /// <summary>
        ///     Retourne l'index de l'ID dans le chemin.
        /// </summary>
        /// <param name="id">L'id à chercher.</param>
        /// <returns>L'index de l'ID dans la liste ou -1.</returns>
        public int IndexOf(int id)
        {
            // Scans from the first id, so with duplicates the first match wins: IndexOf(5) in
            // [1,5,5] is 1. An empty path returns -1.
            for (int i = 0; i < Length; i++)
                if (this[i] == id)
                    return i;
            return -1;
        }

        /// <summary>
        ///     Créer un nouveau <see cref="IdPath" /> en utilisant une partie du chemin d'origine.
        /// </summary>
        /// <param name="startIndex">L'index de l'id de départ.</param>
        /// <returns>
        ///     Un nouveau chemin.
        /// </returns>
        public IdPath Subpath(int startIndex) { return Subpath(startIndex, Length - startIndex); }

        /// <summary>
        ///     Créer un nouveau <see cref="IdPath" /> en utilisant une partie du chemin d'origine.
        /// </summary>
        /// <param name="startIndex">L'index de l'id de départ.</param>
        /// <param name="length">Le nombre d'id du nouveau chemin.</param>
        /// <returns>
        ///     Un nouveau chemin.
        /// </returns>
        /// <exception cref="ArgumentOutOfRangeException">
        ///     L'index de départ n'est pas un index valide du
        ///     chemin actuel.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        public IdPath Subpath(int startIndex, int length)
        {
            // startIndex must name an existing id, so a zero-length slice at the end is rejected:
            // [1,5,12].Subpath(3) throws, and every call on an empty path throws.
            if (startIndex < 0 || startIndex >= Length)
                throw new ArgumentOutOfRangeException(nameof(startIndex));
            // [1,5,12].Subpath(1, 2) passes (1+2 = 3) and gives [5,12]; Subpath(1, 3) throws for
            // length.
            if ((startIndex + length) > Length)
                throw new ArgumentOutOfRangeException(nameof(length));

            // A zero length at a valid start returns Empty instead of allocating an empty array.
            if (length == 0)
                return Empty;

            int[] result = new int[length];
            Array.Copy(_ids, startIndex, result, 0, length);
            return new IdPath(result, false);
        }

        /// <summary>
        ///     Formate la chaine.
        /// </summary>
        /// <param name="separator">Le séparateur utilisé pour séparer les différents id.</param>
        /// <param name="numberFormat">Le format de nombre.</param>
        /// <param name="provider">Le formateur des paramètres régionaux.</param>
        /// <returns>
        ///     Une chaine de caractère représentant le chemin.
        /// </returns>
        private string FormatPath(char separator, string numberFormat, IFormatProvider provider)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < Length; i++)
            {
                // Writes the separator before each id rather than between ids, so the output
                // always starts with it: [1,5] with '/' gives /1/5.
                sb.Append(separator).Append(this[i].ToString(numberFormat, provider));
            }

            return sb.ToString();
        }

        #region Nested type: Enumerator

        /// <summary>
        ///     Représente un énumérateur permettant l'itération à travers un chemin.
        /// </summary>
        public struct Enumerator : IEnumerator<int>
        {
            /// <summary>
            ///     Le chemin d'accès.
            /// </summary>
            private readonly IdPath _path;

            /// <summary>
            ///     L'index actuel.
            /// </summary>
            private int _index;

            /// <summary>
            ///     Initialise une nouvelle instance de la <see cref="Enumerator" /> struct.
            /// </summary>
            /// <param name="path">Le path d'accès à énumérer.</param>
            public Enumerator(IdPath path)
            {
                // Copies the path struct, which shares its id array; the enumeration sees the same
                // ids because that array is never modified.
                _path = path;
                // Starts before the first id; Current is valid only after MoveNext has returned
                // true.
                _index = -1;
            }

            /// <summary>
            /// Boxes the int for the non-generic interface.
            /// </summary>
            object System.Collections.IEnumerator.Current => Current;

            /// <summary>
            ///     Accesseur de l'élément courant.
            /// </summary>
            /// <value></value>
            public int Current => _path[_index];

            /// <summary>
            ///     Libère les ressources.
            /// </summary>
            public void Dispose() { }

            /// <summary>
            ///     Deplace l'index de l'énumérateur sur le prochain élément.
            /// </summary>
            /// <returns>
            ///     True si l'énumérateur à été déplacé sur un nouvel élément, false autrement.
            /// </returns>
            public bool MoveNext()
            {
                _index++;
                // Past the end, repeated calls keep incrementing the index and keep returning
                // false.
                return _index < _path.Length;
            }

            /// <summary>
            ///     Remet l'énumérateur à l'état initial.
            /// </summary>
            public void Reset() { _index = -1; }
        }

        #endregion
    }
}
