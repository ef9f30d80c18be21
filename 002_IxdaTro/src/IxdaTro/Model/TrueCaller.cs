/*
 * Pairs a mobile number with a name, both as plain strings.
 */
namespace IxdaTro.Model
{
    public class TrueCaller
    {
        public string Mobile { get; set; }
        public string Name { get; set; }
    }
}
