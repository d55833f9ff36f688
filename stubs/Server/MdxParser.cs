// Stand-in for the XMLA server: a recursive-descent parser for the MDX subset the XMLA client generates.
using System;
using System.Collections.Generic;
using System.Text;

namespace StandIn
{
    /// <summary>
    /// Parses the MDX subset that the client's command generator writes:
    /// <code>
    /// statement  := [WITH (MEMBER name AS expression)+] SELECT [axis (, axis)*] FROM [cube] [WHERE expression]
    /// axis       := [NON EMPTY] expression [DIMENSION PROPERTIES word (, word)*] ON (COLUMNS | ROWS)
    /// expression := name | { [expression (, expression)*] } | ( expression (, expression)* )
    ///             | word ( [expression (, expression)*] ) | word
    /// name       := part (. part)*      part := [text] | &amp;[text]      (]] escapes ] inside brackets)
    /// </code>
    /// Words are case-insensitive. Errors throw <see cref="StandInException"/> with code QuerySyntax.
    /// </summary>
    public sealed class MdxParser
    {
        #region Fields

        private readonly string _text;
        private int _position;

        #endregion

        #region Constructor

        private MdxParser(string text)
        {
            _text = text;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Parses a statement.
        /// </summary>
        /// <param name="mdx">The MDX statement.</param>
        /// <returns>The parsed statement.</returns>
        public static MdxQuery Parse(string mdx)
        {
            return new MdxParser(mdx ?? string.Empty).ParseStatement();
        }

        private MdxQuery ParseStatement()
        {
            MdxQuery query = new MdxQuery();
            // Only WITH MEMBER definitions are read here; a WITH SET definition, which Analysis
            // Services accepts, fails this stub's parse with a QuerySyntax error.
            if (TryKeyword("WITH"))
            {
                ExpectKeyword("MEMBER");
                do
                {
                    string name = ParseName();
                    ExpectKeyword("AS");
                    query.CalculatedMembers.Add(new KeyValuePair<string, MdxExpression>(name, ParseExpression()));
                }
                while (TryKeyword("MEMBER"));
            }
            ExpectKeyword("SELECT");
            if (!PeekKeyword("FROM"))
            {
                do
                {
                    query.Axes.Add(ParseAxis());
                }
                while (TrySymbol(','));
            }
            ExpectKeyword("FROM");
            SkipWhitespace();
            if (Peek() != '[')
            {
                throw Error("a bracketed cube name");
            }
            query.CubeName = ReadBracketed();
            if (TryKeyword("WHERE"))
            {
                query.Slicer = ParseExpression();
            }
            SkipWhitespace();
            if (_position < _text.Length)
            {
                throw Error("the end of the statement");
            }
            return query;
        }

        private MdxAxis ParseAxis()
        {
            bool nonEmpty = false;
            if (TryKeyword("NON"))
            {
                ExpectKeyword("EMPTY");
                nonEmpty = true;
            }
            MdxExpression set = ParseExpression();
            List<string> properties = new List<string>();
            if (TryKeyword("DIMENSION"))
            {
                ExpectKeyword("PROPERTIES");
                do
                {
                    SkipWhitespace();
                    properties.Add(ReadWord());
                }
                while (TrySymbol(','));
            }
            ExpectKeyword("ON");
            // Only the COLUMNS and ROWS keywords are accepted, mapped to axis 0 and 1; Analysis
            // Services also accepts axis numbers such as ON 0 and further axes such as PAGES or
            // AXIS(n), which throw here.
            if (TryKeyword("COLUMNS"))
            {
                return new MdxAxis(nonEmpty, set, properties, 0);
            }
            if (TryKeyword("ROWS"))
            {
                return new MdxAxis(nonEmpty, set, properties, 1);
            }
            throw Error("COLUMNS or ROWS");
        }

        /// <summary>
        /// Only names, braces, parentheses, function calls and bare words are read; MDX operators
        /// such as the range colon, the crossjoin asterisk or arithmetic, and string or number
        /// literals, all accepted by Analysis Services, throw here.
        /// </summary>
        private MdxExpression ParseExpression()
        {
            SkipWhitespace();
            int position = _position + 1;
            char c = Peek();
            if (c == '{' || c == '(')
            {
                _position++;
                char close = c == '{' ? '}' : ')';
                MdxExpression list = new MdxExpression(c == '{' ? MdxExpressionKind.Set : MdxExpressionKind.Tuple, null, position);
                ParseList(list, close, c == '{');
                return list;
            }
            if (c == '[' || c == '&')
            {
                return new MdxExpression(MdxExpressionKind.Name, ParseName(), position);
            }
            if (char.IsLetter(c))
            {
                string word = ReadWord();
                if (TrySymbol('('))
                {
                    MdxExpression function = new MdxExpression(MdxExpressionKind.Function, word, position);
                    ParseList(function, ')', true);
                    return function;
                }
                return new MdxExpression(MdxExpressionKind.Keyword, word.ToUpperInvariant(), position);
            }
            throw Error("a member, a set or a function");
        }

        /// <summary>
        /// Parses comma-separated expressions up to the closing character, which has been reached when this returns.
        /// </summary>
        private void ParseList(MdxExpression parent, char close, bool mayBeEmpty)
        {
            if (mayBeEmpty && TrySymbol(close))
            {
                return;
            }
            do
            {
                parent.Arguments.Add(ParseExpression());
            }
            while (TrySymbol(','));
            if (!TrySymbol(close))
            {
                throw Error("',' or '" + close + "'");
            }
        }

        private string ParseName()
        {
            SkipWhitespace();
            StringBuilder name = new StringBuilder();
            while (true)
            {
                if (Peek() == '&')
                {
                    _position++;
                    name.Append('&');
                }
                if (Peek() != '[')
                {
                    throw Error("a bracketed name");
                }
                name.Append('[').Append(ReadBracketed().Replace("]", "]]")).Append(']');
                char next = _position + 1 < _text.Length ? _text[_position + 1] : '\0';
                if (Peek() != '.' || (next != '[' && next != '&'))
                {
                    return name.ToString();
                }
                _position++;
                name.Append('.');
            }
        }

        /// <summary>
        /// Reads [text] at the current position and returns the text, with ]] read as ].
        /// </summary>
        private string ReadBracketed()
        {
            int start = _position;
            StringBuilder text = new StringBuilder();
            _position++;
            while (true)
            {
                if (_position >= _text.Length)
                {
                    _position = start;
                    throw Error("a closing ']'");
                }
                char c = _text[_position++];
                if (c == ']')
                {
                    if (Peek() != ']')
                    {
                        return text.ToString();
                    }
                    _position++;
                }
                text.Append(c);
            }
        }

        private string ReadWord()
        {
            int start = _position;
            while (_position < _text.Length && (char.IsLetterOrDigit(_text[_position]) || _text[_position] == '_'))
            {
                _position++;
            }
            if (start == _position)
            {
                throw Error("a word");
            }
            return _text.Substring(start, _position - start);
        }

        private bool PeekKeyword(string keyword)
        {
            SkipWhitespace();
            int end = _position + keyword.Length;
            return end <= _text.Length
                && string.Compare(_text, _position, keyword, 0, keyword.Length, StringComparison.OrdinalIgnoreCase) == 0
                && (end == _text.Length || !(char.IsLetterOrDigit(_text[end]) || _text[end] == '_'));
        }

        private bool TryKeyword(string keyword)
        {
            if (PeekKeyword(keyword))
            {
                _position += keyword.Length;
                return true;
            }
            return false;
        }

        private void ExpectKeyword(string keyword)
        {
            if (!TryKeyword(keyword))
            {
                throw Error(keyword);
            }
        }

        private bool TrySymbol(char symbol)
        {
            SkipWhitespace();
            if (Peek() == symbol)
            {
                _position++;
                return true;
            }
            return false;
        }

        private char Peek()
        {
            return _position < _text.Length ? _text[_position] : '\0';
        }

        private void SkipWhitespace()
        {
            while (_position < _text.Length && char.IsWhiteSpace(_text[_position]))
            {
                _position++;
            }
        }

        private StandInException Error(string expected)
        {
            string found = _position < _text.Length ? _text.Substring(_position, Math.Min(20, _text.Length - _position)) : "the end of the statement";
            return new StandInException("QuerySyntax",
                "Query (1, " + (_position + 1) + ") Parser: the syntax near '" + found + "' is incorrect; expected " + expected + ".");
        }

        #endregion
    }
}
