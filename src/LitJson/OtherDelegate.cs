/*
 * Declares LitJson's internal reflection record, which pairs a MemberInfo with its Type and a
 * field-or-property flag, plus delegate shapes for exporting objects to a JsonWriter, importing
 * values, and creating IJsonWrapper instances.
 */
using System;
using System.Reflection;

namespace LitJson
{
    internal struct PropertyMetadata
    {
        public MemberInfo Info;
        public bool       IsField;
        public Type       Type;
    }


    public delegate TValue ImporterFunc<TJson, TValue> (TJson input);
    // Exporter delegate
    internal delegate void       ExporterFunc (object obj, JsonWriter writer);
    // Importer delegate
    internal delegate object     ImporterFunc (object input);

    public delegate IJsonWrapper WrapperFactory ();


    // Exporter for custom types delegate
    public delegate void ExporterFunc<T> (T obj, JsonWriter writer);
}
