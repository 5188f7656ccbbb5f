// bs365 field names of the id and display columns of a list shown in a drop-down.
namespace bs365
{
    public class cFieldNameProperties
    {
        public string ID { get; set; }
        public string Name { get; set; }
    }
}
