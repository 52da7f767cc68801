// Stand-in helper shared by the dfs0 and res1d stand-in readers: reads the plain text forms, line
// by line, as fields separated by ';', and names the file and line in every error.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace LANNOLOR.Generic.MikeZero
{
    /// <summary>
    /// The fields of one non-blank line that is not a comment ('#').
    /// </summary>
    public class TextLine
    {
        public string File;
        public int LineNumber;
        public string[] Fields;

        /// <summary>Reads the lines of a text form; a missing file throws FileNotFoundException.</summary>
        public static List<TextLine> Read(string path)
        {
            if (!System.IO.File.Exists(path))
                throw new FileNotFoundException(string.Format("File not found: {0}", path), path);
            var lines = System.IO.File.ReadAllLines(path);
            var result = new List<TextLine>();
            for (int i = 0; i < lines.Length; i++)
            {
                var text = lines[i].Trim();
                if (text.Length == 0 || text.StartsWith("#"))
                    continue;
                result.Add(new TextLine { File = path, LineNumber = i + 1, Fields = text.Split(';').Select(f => f.Trim()).ToArray() });
            }
            return result;
        }

        public Exception Error(string message)
        {
            return new FormatException(string.Format("{0}, line {1}: {2}", File, LineNumber, message));
        }

        /// <summary>Checks the keyword and the number of fields.</summary>
        public TextLine Expect(string keyword, int minFields)
        {
            if (keyword != null && Fields[0] != keyword)
                throw Error(string.Format("'{0}' expected", keyword));
            if (Fields.Length < minFields)
                throw Error(string.Format("{0} fields expected", minFields));
            return this;
        }

        public double Number(int index)
        {
            double value;
            if (!double.TryParse(Fields[index], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                throw Error(string.Format("'{0}' is not a number", Fields[index]));
            return value;
        }

        public DateTime Date(int index)
        {
            DateTime value;
            if (!DateTime.TryParse(Fields[index], CultureInfo.InvariantCulture, DateTimeStyles.None, out value))
                throw Error(string.Format("'{0}' is not a date-time", Fields[index]));
            return value;
        }

        public T Enum<T>(int index) where T : struct
        {
            T value;
            if (!System.Enum.TryParse(Fields[index], out value) || !System.Enum.IsDefined(typeof(T), value))
                throw Error(string.Format("'{0}' is not a {1}", Fields[index], typeof(T).Name));
            return value;
        }

        public eumUnit Unit(int index)
        {
            eumUnit unit;
            if (!EUMWrapper.TryGetUnit(Fields[index], out unit))
                throw Error(string.Format("'{0}' is not a known unit", Fields[index]));
            return unit;
        }
    }
}
