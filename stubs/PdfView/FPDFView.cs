// STAND-IN: a plain replacement for the wrapper of the PDF rendering SDK that the document view
// uses, which can't be had here. A renderer is not rebuilt: documents and pages are opened with
// iTextSharp for their real page count and sizes, and a page is painted as a white area.
using System;
using System.Collections.Generic;
using System.Drawing;
using iTextSharp.text.pdf;

public enum PDF_RENDER_FLAGS
{
    FPDF_ANNOT = 0x01
}

public static class FPDFView
{
    private static readonly Dictionary<int, float[][]> documents = new Dictionary<int, float[][]>();
    private static readonly Dictionary<int, float[]> pages = new Dictionary<int, float[]>();
    private static int nextHandle = 1;

    /// <summary>The SDK's unlock call; the stand-in needs and checks no key.</summary>
    public static void FPDF_UnlockDLL(string licenseId, string licenseKey)
    {
    }

    /// <summary>A handle of the document, or 0 when it can't be opened.</summary>
    public static int FPDF_LoadDocument(string file, string password)
    {
        try
        {
            PdfReader reader = new PdfReader(file);
            float[][] sizes = new float[reader.NumberOfPages][];
            for (int i = 0; i < sizes.Length; i++)
            {
                iTextSharp.text.Rectangle size = reader.GetPageSizeWithRotation(i + 1);
                sizes[i] = new float[] { size.Width, size.Height };
            }
            reader.Close();
            lock (documents)
            {
                documents[nextHandle] = sizes;
                return nextHandle++;
            }
        }
        catch (Exception)
        {
            return 0;
        }
    }

    public static int FPDF_GetPageCount(int document)
    {
        return documents[document].Length;
    }

    /// <summary>A handle of the page at the 0-based index.</summary>
    public static int FPDF_LoadPage(int document, int index)
    {
        lock (documents)
        {
            pages[nextHandle] = documents[document][index];
            return nextHandle++;
        }
    }

    /// <summary>Page width in points.</summary>
    public static double FPDF_GetPageWidth(int page)
    {
        return pages[page][0];
    }

    /// <summary>Page height in points.</summary>
    public static double FPDF_GetPageHeight(int page)
    {
        return pages[page][1];
    }

    /// <summary>
    /// Paints the page's area white into the device context. Under Mono the hdc of a printer
    /// Graphics is that Graphics itself, busy while its hdc is held: the paper is left as it is.
    /// </summary>
    public static void FPDF_RenderPage(IntPtr hdc, int page, int x, int y, int width, int height, int rotate, int flags)
    {
        Graphics g = Graphics.FromHdc(hdc);
        try
        {
            g.FillRectangle(Brushes.White, x, y, width, height);
            g.Dispose();
        }
        catch (MemberAccessException)
        {
            // The wrapper is the printer's own Graphics, which its owner disposes.
            GC.SuppressFinalize(g);
        }
    }

    public static void FPDF_ClosePage(int page)
    {
        lock (documents) pages.Remove(page);
    }

    public static void FPDF_CloseDocument(int document)
    {
        lock (documents) documents.Remove(document);
    }
}
