// Stand-in for the SimpleJSON library: four screens import the namespace and call nothing in it.
namespace SimpleJSON { }
