using System;
using System.IO;
using System.Xml;
using Xunit;
using Zalvifen;

public class ModelLayerTests
{
    const string Company = "{10000000-0000-0000-0000-000000000001}";
    const string Person = "{10000000-0000-0000-0000-000000000002}";
    const string Title = "{10000000-0000-0000-0000-000000000003}";
    const string Employees = "{10000000-0000-0000-0000-000000000004}";
    const string Name = "{10000000-0000-0000-0000-000000000005}";
    const string Employer = "{10000000-0000-0000-0000-000000000006}";
    const string Employment = "{10000000-0000-0000-0000-000000000007}";
    const string Model = "{10000000-0000-0000-0000-000000000008}";

    static string Simple(string id, string entity, string name, string type) =>
        $"<attribute id='{id}' type='simple'><attributename>{name}</attributename><attributetype>simple</attributetype>" +
        $"<datatype>{type}</datatype><length>64</length><entity id='{entity}'/></attribute>";

    // A model "crm": a company has employees, a person has a name and an employer.
    public static readonly string ModelsXml =
        $"<models><model id='{Model}'><modelname>crm</modelname><entities>" +
        $"<entity id='{Company}' type='entity'><entityname>company</entityname><entitytype>entity</entitytype><dbname>company</dbname><model id='{Model}'/><attributes>" +
        Simple(Title, Company, "title", "string") +
        $"<attribute id='{Employees}' type='collection'><attributename>employees</attributename><attributetype>collection</attributetype><entity id='{Company}'/>" +
        $"<fromrelations><relation id='{Employment}' type='collection'/></fromrelations><torelations/></attribute></attributes></entity>" +
        $"<entity id='{Person}' type='entity'><entityname>person</entityname><entitytype>entity</entitytype><dbname>person</dbname><model id='{Model}'/><attributes>" +
        Simple(Name, Person, "name", "string") +
        $"<attribute id='{Employer}' type='associate'><attributename>employer</attributename><attributetype>associate</attributetype><entity id='{Person}'/>" +
        $"<fromrelations/><torelations><relation id='{Employment}' type='collection'/></torelations></attribute></attributes></entity>" +
        "</entities><relations>" +
        $"<relation id='{Employment}' type='collection'><relationname>employment</relationname><relationtype>collection</relationtype><model id='{Model}'/>" +
        $"<fromentity id='{Company}' type='entity'/><fromattribute id='{Employees}' type='collection'/>" +
        $"<toentity id='{Person}' type='entity'/><toattribute id='{Employer}' type='associate'/></relation>" +
        "</relations></model></models>";

    /// <summary>Writes the models as the program ships them, data\system.dat, and loads them as the start does.</summary>
    public static SettingsLoader Load(string xml)
    {
        string home = Path.Combine(Path.GetTempPath(), "pimmodels-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(home, "data"));
        using (FileStream file = File.Create(Path.Combine(home, "data", "system.dat")))
            PayloadCodec.EncodeStream(xml, file);
        SettingsLoader store = new SettingsLoader();
        store.LoadFromFolder(home);
        Directory.Delete(home, true);
        return store;
    }

    [Fact]
    public void ModelsXmlGivesModelEntitiesAttributesAndRelation()
    {
        EntityModel crm = Load(ModelsXml).GetModelByName("crm");

        Entity person = crm.Entities["person"];
        Assert.Equal("string", person.Attributes["name"].DataKind);
        Assert.IsType<BranchSelector>(person.Attributes["employer"]);
        Relationship employment = crm.Relations["employment"];
        Assert.Equal(crm.Entities["company"], employment.FromEntity);
        Assert.Equal(person, employment.ToEntity);
        Assert.Equal(crm.Entities["company"], ((BranchSelector)person.Attributes["employer"]).ActiveKey);
        Assert.Throws<ItemNotFoundException>(() => crm.Entities["nobody"]);
    }

    [Fact]
    public void WorkspaceObjectSetsAndReadsValuesByNameAndPath()
    {
        MetadataStore.Current = Load(ModelsXml);
        EntityModel crm = MetadataStore.ModelIndex["crm"];
        ModelWorkspace ws = new ModelWorkspace(crm);
        DomainObject company = ws.CreateNew(crm.Entities["company"]);
        DomainObject person = ws.CreateNew(crm.Entities["person"]);
        Assert.True(person.IsCreated);

        company["title"] = "Acme";
        person["name"] = "Ann";
        person["employer"] = company;
        Assert.Equal("Ann", person["name"]);
        Assert.Equal("Acme", person.ReadPath(new AttributePath(crm.Entities["person"], "employer.title")));
        person.WritePath(new AttributePath(crm.Entities["person"], "employer.title"), "Acme Ltd");
        Assert.Equal("Acme Ltd", company["title"]);
        // A path expression steps through the employer; names after a plain attribute are left out.
        Assert.Equal("Acme Ltd", new AttributePathExpression(crm.Entities["person"], "employer", "title").GetValue(person));
        Assert.Equal("Ann", new AttributePathExpression(crm.Entities["person"], "name", "title").GetValue(person));
        Assert.True(person.IsCreated);

        // An object read from a store is loaded; a change makes it modified.
        DomainObject stored = ws.FindOrCreate(new EntityKey(crm.Entities["person"], Guid.NewGuid()));
        stored.ApplyState(ColumnKind.Size);
        stored.SetNamedValue("name", "Bob");
        Assert.True(stored.IsModified);
        Assert.Equal("Bob", stored.GetNamedValue("name"));
    }

    [Fact]
    public void CloneReadsItsOwnMetadataAndFallsBackToCurrent()
    {
        MetadataStore.Current = Load(ModelsXml);
        MetadataStore clone = new CacheClone();
        Assert.Same(MetadataStore.Current.GetModelByName("crm"), clone.GetModelByName("crm"));

        Entity own = clone.GetOrCreateEntity(new Guid(Person), "entity");
        own.ReadXml(XmlStringReader.ToXmlReader(new XmlStringReader("<entityname>human</entityname>")));
        Assert.Equal("human", clone.FetchEntity(new Guid(Person)).Name);
        Assert.Equal("person", MetadataStore.Current.FetchEntity(new Guid(Person)).Name);
    }

    [Fact]
    public void DateOffsetsBeforeTodayAreReadBackAsWritten()
    {
        // "in Last 7 Days" and "older than last month" are stored with offsets such as these.
        StringWriter text = new StringWriter();
        using (XmlWriter writer = XmlWriter.Create(text))
            new RelativeDate(-1, -7).WriteXml(writer, "value");
        XmlReader reader = XmlReader.Create(new StringReader(text.ToString()));
        reader.MoveToContent();
        RelativeDate read = (RelativeDate)OperandFactory.Create(reader, MetadataStore.Current);
        Assert.Equal(-1, read.Months);
        Assert.Equal(-7, read.Days);
    }
}
