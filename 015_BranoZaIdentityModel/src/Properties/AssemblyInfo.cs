using System.Runtime.InteropServices;

// Crypt reads this GUID and hands it to the key source.
[assembly: Guid("999eda28-3e9b-4d78-bf3b-379bce4d247a")]
