using System.Collections.Generic;

// The catalogues (one per assembly) of one kind of library: the project's own or the referenced .NET ones.
public class _g225
{
   private readonly List<_g2583> libraries = new List<_g2583>();
   // Set while the catalogues are being built: the lookups then do not use their caches.
   public bool _g227 { get; set; }
   internal IReadOnlyList<_g2583> _g230 => libraries;
   /// <summary>
   /// Adds under the lock. A second catalogue with the same assembly name is refused with false,
   /// and the first one is kept.
   /// </summary>
   internal bool Copyright_LorriVik_g106(_g2583 library)
   {
      lock (libraries)
      {
         foreach (_g2583 item in libraries)
         {
            if (item.AssemblyName == library.AssemblyName)
            {
               return false;
            }
         }
         libraries.Add(library);
         return true;
      }
   }
   public void _g228()
   {
      lock (libraries)
      {
         libraries.Clear();
      }
   }
}

public sealed class _g234 : _g225
{
}
