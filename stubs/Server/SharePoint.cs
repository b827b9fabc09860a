// The SharePoint side of the stand-in: the lists read from data/, and the OData query options
// ($select, $filter, $orderby, $top, $skip) applied to them the way SharePoint's REST API does.
using System.Globalization;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace SELRIREN.Stubs.Server;

/// <summary>A query the list cannot answer: SharePoint replies 400 with this message.</summary>
sealed class ODataException(string message) : Exception(message);

/// <summary>
/// One SharePoint list. Items are JSON objects keyed by internal field names; "ID" is the item id,
/// "AttachmentFiles" (optional) its attachments [{FileName, ServerRelativeUrl}].
/// </summary>
sealed class SpList
{
    public required string Web { get; init; }          // "en-us/Media-Center/Events", "" for the root
    public required string Title { get; init; }
    public required HashSet<string> HtmlFields { get; init; }
    readonly List<JsonObject> _items = new();

    /// <summary>
    /// The list's GUID is an MD5 hash of the lower-cased web and title, so the same list gets the
    /// same id on every run and whatever the case of its names. SharePoint instead assigns a GUID
    /// when the list is created, and that GUID has no tie to the list's name.
    /// </summary>
    public Guid Id => new(MD5.HashData(Encoding.UTF8.GetBytes(Web.ToLowerInvariant() + "|" + Title.ToLowerInvariant())));
    public string ApiUri => "{SITE}/" + (Web.Length > 0 ? Web + "/" : "") + $"_api/Web/Lists(guid'{Id}')";

    public List<JsonObject> Snapshot() { lock (_items) return _items.ToList(); }

    public void Add(JsonObject item) { lock (_items) _items.Add(item); }

    /// <summary>Adds a new item with the next ID and returns it.</summary>
    public JsonObject AddNew(JsonObject fields)
    {
        lock (_items)
        {
            int id = _items.Count == 0 ? 1 : _items.Max(ItemId) + 1;
            var item = new JsonObject { ["ID"] = id };
            foreach (var (k, v) in fields) item[k] = v?.DeepClone();
            _items.Add(item);
            return item;
        }
    }

    public static int ItemId(JsonObject item) => item["ID"]!.GetValue<int>();

    /// <summary>The field's internal name as the list spells it, matched without regard to case.</summary>
    public string Field(string name)
    {
        if (name.Equals("ID", StringComparison.OrdinalIgnoreCase)) return "ID";
        if (name.Equals("Attachments", StringComparison.OrdinalIgnoreCase)) return "Attachments";
        // Field names are learned only from the items the list holds. A field that no item carries
        // throws, even when SharePoint would know it, and on an empty list any name is accepted as
        // written. SharePoint checks names against the list's field definitions, whatever the
        // items contain.
        var items = Snapshot();
        foreach (var item in items)
            foreach (var (key, _) in item)
                if (key.Equals(name, StringComparison.OrdinalIgnoreCase)) return key;
        if (items.Count == 0) return name;
        throw new ODataException($"The field or property '{name}' does not exist.");
    }

    JsonNode? Value(JsonObject item, string field) => field switch
    {
        "ID" => JsonValue.Create(ItemId(item)),
        "Attachments" => JsonValue.Create(item["AttachmentFiles"] is JsonArray { Count: > 0 }),
        _ => item[field],
    };

    // ------------------------------------------------------------------ query

    /// <summary>Applies $filter, $orderby, $skip and $top, in SharePoint's order.</summary>
    public List<JsonObject> Query(string? filter, string? orderby, string? skip, string? top)
    {
        IEnumerable<JsonObject> rows = Snapshot();
        if (!string.IsNullOrWhiteSpace(filter))
        {
            var predicate = new FilterParser(filter, this).Parse();
            rows = rows.Where(predicate);
        }
        var keys = string.IsNullOrWhiteSpace(orderby)
            ? new List<(string Field, bool Desc)> { ("ID", false) }
            : orderby.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Select(OrderKey).ToList();
        IOrderedEnumerable<JsonObject>? sorted = null;
        foreach (var (field, desc) in keys)
        {
            Func<JsonObject, JsonNode?> key = x => Value(x, field);
            sorted = sorted is null
                ? (desc ? rows.OrderByDescending(key, ValueComparer.Instance) : rows.OrderBy(key, ValueComparer.Instance))
                : (desc ? sorted.ThenByDescending(key, ValueComparer.Instance) : sorted.ThenBy(key, ValueComparer.Instance));
        }
        rows = sorted!;
        if (skip is not null) rows = rows.Skip(Count(skip, "$skip"));
        // When $top is absent, every matching row is returned in one answer. SharePoint's items
        // endpoint returns 100 rows by default and adds a link to the next page.
        if (top is not null) rows = rows.Take(Count(top, "$top"));
        return rows.ToList();
    }

    (string, bool) OrderKey(string part)
    {
        var words = part.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length > 2 || (words.Length == 2 && words[1].ToLowerInvariant() is not ("asc" or "desc")))
            throw new ODataException($"Invalid $orderby expression '{part}'.");
        return (Field(words[0]), words.Length == 2 && words[1].Equals("desc", StringComparison.OrdinalIgnoreCase));
    }

    static int Count(string text, string option) =>
        int.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out var n)
            ? n : throw new ODataException($"Invalid value '{text}' for {option}.");

    /// <summary>The fields named by $select, or null for all of them.</summary>
    public List<string>? Select(string? select)
    {
        if (string.IsNullOrWhiteSpace(select)) return null;
        var parts = select.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        if (parts.Contains("*")) return null;
        return parts.Select(p => p.Equals("AttachmentFiles", StringComparison.OrdinalIgnoreCase) ? "AttachmentFiles" : Field(p))
                    .Distinct().ToList();
    }

    // ------------------------------------------------------------------ answers, shaped like SharePoint's

    JsonObject Metadata(int id, string suffix, string type)
    {
        var m = new JsonObject { ["id"] = $"Web/Lists(guid'{Id}')/Items({id}){suffix}", ["uri"] = $"{ApiUri}/Items({id}){suffix}" };
        // The etag here is always "1". In SharePoint an item's etag follows its version, so it
        // changes each time the item is edited.
        if (suffix.Length == 0) m["etag"] = "\"1\"";
        m["type"] = type;
        return m;
    }

    // SharePoint's entity type name: other characters than letters and digits become _xHHHH_.
    string ItemType => "SP.Data." + string.Concat(Title.Select(c => char.IsAsciiLetterOrDigit(c) ? c.ToString() : $"_x{(int)c:x4}_")) + "ListItem";

    bool HasAttachments => Snapshot().Any(i => i.ContainsKey("AttachmentFiles"));

    IEnumerable<string> AllFields(JsonObject item) =>
        item.Select(p => p.Key).Where(k => k != "AttachmentFiles").Concat(HasAttachments ? ["Attachments", "AttachmentFiles"] : []);

    /// <summary>One list item with the selected fields; Id and ID are always there, as SharePoint sends them.</summary>
    public JsonObject Item(JsonObject item, List<string>? select, bool verbose)
    {
        int id = ItemId(item);
        var o = new JsonObject();
        if (verbose) o["__metadata"] = Metadata(id, "", ItemType);
        var fields = select ?? AllFields(item).ToList();
        foreach (var f in fields)
        {
            if (f is "ID") continue;
            if (f is "AttachmentFiles")
            {
                if (verbose) o[f] = new JsonObject { ["__deferred"] = new JsonObject { ["uri"] = $"{ApiUri}/Items({id})/AttachmentFiles" } };
                continue;
            }
            o[f] = Value(item, f)?.DeepClone();
        }
        o["Id"] = id;
        o["ID"] = id;
        return o;
    }

    /// <summary>items(ID)/FieldValuesAsHtml: every value as a string, text HTML-encoded, HTML fields as stored.</summary>
    public JsonObject FieldValuesAsHtml(JsonObject item, List<string>? select, bool verbose)
    {
        int id = ItemId(item);
        var o = new JsonObject();
        if (verbose) o["__metadata"] = Metadata(id, "/FieldValuesAsHtml", "SP.FieldStringValues");
        var fields = select ?? AllFields(item).ToList();
        foreach (var f in fields.Where(f => f != "AttachmentFiles"))
            o[f] = AsHtml(f, Value(item, f));
        return o;
    }

    string AsHtml(string field, JsonNode? value) => value switch
    {
        null => "",
        JsonObject link when link["Url"] is not null =>
            $"<a href=\"{WebUtility.HtmlEncode((string?)link["Url"])}\">{WebUtility.HtmlEncode((string?)link["Description"] ?? (string?)link["Url"])}</a>",
        JsonArray arr => string.Join("; ", arr.Select(a => AsHtml(field, a))),
        JsonValue v when v.TryGetValue(out bool b) => b ? "Yes" : "No",
        JsonValue v when v.TryGetValue(out string? s) => HtmlFields.Contains(field) ? s! : WebUtility.HtmlEncode(s),
        _ => value.ToJsonString(),   // numbers: invariant digits
    };

    /// <summary>items(ID)/AttachmentFiles.</summary>
    public List<JsonNode?> Attachments(JsonObject item, bool verbose)
    {
        int id = ItemId(item);
        var list = new List<JsonNode?>();
        foreach (var a in item["AttachmentFiles"] as JsonArray ?? new JsonArray())
        {
            var name = (string?)a?["FileName"];
            var o = new JsonObject();
            if (verbose) o["__metadata"] = Metadata(id, $"/AttachmentFiles('{name}')", "SP.Attachment");
            o["FileName"] = name;
            o["ServerRelativeUrl"] = (string?)a?["ServerRelativeUrl"];
            list.Add(o);
        }
        return list;
    }
}

/// <summary>Orders JSON values: nulls first, then numbers, dates (ISO strings) and text without regard to case.</summary>
sealed class ValueComparer : IComparer<JsonNode?>
{
    public static readonly ValueComparer Instance = new();

    public int Compare(JsonNode? a, JsonNode? b)
    {
        if (a is null || b is null) return a is null ? (b is null ? 0 : -1) : 1;
        if (Num(a) is double x && Num(b) is double y) return x.CompareTo(y);
        if (a is JsonValue va && va.TryGetValue(out string? sa) && b is JsonValue vb && vb.TryGetValue(out string? sb))
        {
            if (Filter.FieldDate(sa) is DateTime da && Filter.FieldDate(sb) is DateTime db) return da.CompareTo(db);
            return string.Compare(sa, sb, StringComparison.OrdinalIgnoreCase);
        }
        return string.CompareOrdinal(a.ToJsonString(), b.ToJsonString());
    }

    internal static double? Num(JsonNode? n) =>
        n is JsonValue v && v.GetValueKind() == System.Text.Json.JsonValueKind.Number
            ? double.Parse(v.ToJsonString(), CultureInfo.InvariantCulture) : null;
}

static class Filter
{
    static readonly Regex IsoDate = new(@"^\d{4}-\d{2}-\d{2}([T ]|$)", RegexOptions.Compiled);

    /// <summary>A field value that is an ISO date string, as a UTC DateTime.</summary>
    public static DateTime? FieldDate(string? s) =>
        s is not null && IsoDate.IsMatch(s) && DateTime.TryParse(s, CultureInfo.InvariantCulture,
            DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out var d) ? d : null;

    /// <summary>A literal as the app writes it ('01/01/2027', month first) or ISO, as a UTC DateTime.</summary>
    public static DateTime? LiteralDate(string s) =>
        DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out var d) ? d : null;
}

/// <summary>
/// $filter: comparisons (eq ne gt ge lt le) of a field with a literal ('text' with '' for a quote,
/// datetime'...', numbers, true, false, null), joined by and / or / not and parentheses, plus
/// startswith(Field,'x') and substringof('x',Field). A text literal compared with a date field is
/// read as a date, as SharePoint does.
/// </summary>
sealed class FilterParser
{
    enum K { Word, Text, Date, Number, Open, Close, Comma, End }
    readonly record struct Tok(K Kind, string Text);
    readonly record struct Literal(K Kind, string Text);

    readonly List<Tok> _toks = new();
    readonly SpList _list;
    int _pos;

    public FilterParser(string text, SpList list)
    {
        _list = list;
        int i = 0;
        while (i < text.Length)
        {
            char c = text[i];
            if (char.IsWhiteSpace(c)) { i++; continue; }
            if (c == '(') { _toks.Add(new(K.Open, "(")); i++; continue; }
            if (c == ')') { _toks.Add(new(K.Close, ")")); i++; continue; }
            if (c == ',') { _toks.Add(new(K.Comma, ",")); i++; continue; }
            if (c == '\'') { _toks.Add(new(K.Text, Quoted(text, ref i))); continue; }
            if (char.IsDigit(c) || (c == '-' && i + 1 < text.Length && char.IsDigit(text[i + 1])))
            {
                int s = i++;
                while (i < text.Length && (char.IsDigit(text[i]) || text[i] == '.')) i++;
                _toks.Add(new(K.Number, text[s..i]));
                continue;
            }
            if (char.IsLetter(c) || c == '_')
            {
                int s = i;
                while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] is '_' or '/')) i++;
                var word = text[s..i];
                if (word.Equals("datetime", StringComparison.OrdinalIgnoreCase) && i < text.Length && text[i] == '\'')
                    _toks.Add(new(K.Date, Quoted(text, ref i)));
                else
                    _toks.Add(new(K.Word, word));
                continue;
            }
            throw new ODataException($"Syntax error at position {i} in '{text}'.");
        }
        _toks.Add(new(K.End, ""));
    }

    static string Quoted(string text, ref int i)
    {
        var sb = new StringBuilder();
        i++;                                             // opening quote
        while (true)
        {
            if (i >= text.Length) throw new ODataException($"Unterminated string literal in '{text}'.");
            if (text[i] == '\'')
            {
                if (i + 1 < text.Length && text[i + 1] == '\'') { sb.Append('\''); i += 2; continue; }
                i++;
                return sb.ToString();
            }
            sb.Append(text[i++]);
        }
    }

    Tok Peek => _toks[_pos];
    Tok Next() => _toks[_pos++];
    bool IsWord(string w) => Peek.Kind == K.Word && Peek.Text.Equals(w, StringComparison.OrdinalIgnoreCase);
    Tok Expect(K kind) => Peek.Kind == kind ? Next() : throw new ODataException($"Syntax error in $filter near '{Peek.Text}'.");

    public Func<JsonObject, bool> Parse()
    {
        var f = Or();
        Expect(K.End);
        return f;
    }

    Func<JsonObject, bool> Or()
    {
        var left = And();
        while (IsWord("or")) { Next(); var l = left; var r = And(); left = x => l(x) || r(x); }
        return left;
    }

    Func<JsonObject, bool> And()
    {
        var left = Unary();
        while (IsWord("and")) { Next(); var l = left; var r = Unary(); left = x => l(x) && r(x); }
        return left;
    }

    Func<JsonObject, bool> Unary()
    {
        if (IsWord("not")) { Next(); var e = Unary(); return x => !e(x); }
        if (Peek.Kind == K.Open) { Next(); var e = Or(); Expect(K.Close); return e; }
        if (IsWord("startswith") || IsWord("substringof")) return Function();
        return Comparison();
    }

    Func<JsonObject, bool> Function()
    {
        bool starts = Next().Text.Equals("startswith", StringComparison.OrdinalIgnoreCase);
        Expect(K.Open);
        string field, text;
        if (starts) { field = _list.Field(Expect(K.Word).Text); Expect(K.Comma); text = Expect(K.Text).Text; }
        else { text = Expect(K.Text).Text; Expect(K.Comma); field = _list.Field(Expect(K.Word).Text); }
        Expect(K.Close);
        return x => x[field] is JsonValue v && v.TryGetValue(out string? s) &&
                    (starts ? s.StartsWith(text, StringComparison.OrdinalIgnoreCase) : s.Contains(text, StringComparison.OrdinalIgnoreCase));
    }

    Func<JsonObject, bool> Comparison()
    {
        var field = _list.Field(Expect(K.Word).Text);
        var op = Expect(K.Word).Text.ToLowerInvariant();
        if (op is not ("eq" or "ne" or "gt" or "ge" or "lt" or "le"))
            throw new ODataException($"Unknown operator '{op}' in $filter.");
        var lit = Next();
        var literal = lit.Kind switch
        {
            K.Text or K.Date or K.Number => new Literal(lit.Kind, lit.Text),
            K.Word when lit.Text.ToLowerInvariant() is "true" or "false" or "null" => new Literal(K.Word, lit.Text.ToLowerInvariant()),
            _ => throw new ODataException($"Expected a literal after '{op}' in $filter."),
        };
        return x =>
        {
            JsonNode? value = field switch
            {
                "ID" => JsonValue.Create(SpList.ItemId(x)),
                "Attachments" => JsonValue.Create(x["AttachmentFiles"] is JsonArray { Count: > 0 }),
                _ => x[field],
            };
            if (literal is { Kind: K.Word, Text: "null" }) return op == "eq" ? value is null : op == "ne" && value is not null;
            if (value is null) return op == "ne";
            int? c = CompareTo(value, literal, field);
            if (c is null) return op == "ne";
            return op switch { "eq" => c == 0, "ne" => c != 0, "gt" => c > 0, "ge" => c >= 0, "lt" => c < 0, _ => c <= 0 };
        };
    }

    /// <summary>Field value against literal: negative, zero, positive, or null when they cannot be compared.</summary>
    static int? CompareTo(JsonNode value, Literal lit, string field)
    {
        if (value is not JsonValue v) throw new ODataException($"The field '{field}' cannot be used in $filter.");
        if (v.TryGetValue(out bool b))
            return lit.Kind == K.Word ? b.CompareTo(lit.Text == "true") : null;
        if (ValueComparer.Num(v) is double d)
            return double.TryParse(lit.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out var n) ? d.CompareTo(n) : null;
        if (!v.TryGetValue(out string? s)) return null;
        if (Filter.FieldDate(s) is DateTime fd && (lit.Kind is K.Date or K.Text) && Filter.LiteralDate(lit.Text) is DateTime ld)
            return fd.CompareTo(ld);
        return string.Compare(s, lit.Text, StringComparison.OrdinalIgnoreCase);
    }
}
