// Not a stand-in itself: lets the library reach the internal members of the stand-ins, here the PdfPig page behind the
// Pdftools stand-in's PdfDictionary, which the text extraction (122 Host.GetImagesFromPdfDict) reads images from.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Vallalia")]
