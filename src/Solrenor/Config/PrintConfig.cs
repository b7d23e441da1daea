/*
 * Builds a paged printout of a clock unit's configuration and, when a GPS test has run long
 * enough, its GPS test statistics and charts. GeneratePrintSections turns configuration tabs into
 * named sections of name/value items, and the constructor takes those sections plus the unit's
 * identity. PreviewAndPrint and ConfigureAndPrint hand a PrintDocument to a dialog, and its
 * PrintPage events go to document_PrintPage. On the first page event buildPages lays every line
 * out against the printer's Graphics into TextPage objects. Later events walk the shared page
 * enumerator, and the pages list is cleared after the last page so the next print or preview lays
 * the document out again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Solrenor.Controls;
using ResHelpers;
using ExtensionMethods;
using System.Management;
using KAV;

namespace Solrenor.Config
{
	//Complete set of print settings/status items organised by panel name
	using PrintSections = List<KeyValuePair<string, List<PrintItem>>>;

	/// <summary>
	/// Owns three fonts and the laid-out pages, so it must be disposed after printing to release
	/// them and any printable controls held by the pages.
	/// </summary>
	class PrintConfig : IDisposable
	{
		private string documentName;
		private string documentCreator;
		private string model;
		private string serialNumber;
		private string unitName;
		/// <summary>
		/// Null until the first PrintPage event of a print run and reset to null after the last
		/// page, which is what makes buildPages run again for each new run.
		/// </summary>
		private List<TextPage> textPages;
		/// <summary>
		/// Cursor into textPages shared between successive PrintPage calls and printLine, which
		/// reads the current page's value column.
		/// </summary>
		private List<TextPage>.Enumerator currentPage;
		private PrintSections sections;
		private KavSet config;
		private Comms.GPSDataLogger gpsDataLogger;
		private bool disposed;
		private Font printFont = new Font("Arial",9);
		private Font titleFont = new Font("Arial", 16);
		private Font footerFont = new Font("Arial", 8);

		/// <summary>
		/// Reads the unit's name, model and serial number from config to make the document name,
		/// and the user's own name for the "printed by" header.
		/// </summary>
		public PrintConfig(PrintSections sections, KavSet config, Comms.GPSDataLogger logger)
		{
			this.sections = sections;
			this.config = config;
			gpsDataLogger = logger;
			KavElement element;
			
			if (config.TryGetValue("system.unitname", out element))
			{
				unitName = element.String;
			}

			// The clock serial number takes precedence; the plain serial number is only used when
			// the clock one is absent.
			if (config.TryGetValue("system.clock_serial_number", out element))
			{
				serialNumber = element.String;
			}
			else if (config.TryGetValue("system.serial_number", out element))
			{
				serialNumber = element.String;
			}

			if (config.TryGetValue("system.model", out element))
			{
				model = element.String;
			}

			// With serial "123" the name reads like "Model Unit SN:123"; without a serial the SN
			// part is left off.
			if (serialNumber != null && serialNumber.Length > 0)
			{
				documentName = string.Format("{0} {1} SN:{2}", model, unitName, serialNumber);
			}
			else
			{
				documentName = string.Format("{0} {1}", model, unitName);
			}

			if (documentName == null)	documentName = " ";

			if (config.TryGetValue("user.own.name", out element))
			{
				documentCreator = element.String;
			}
			else
			{
				documentCreator = "";
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Disposing twice does nothing because of the disposed flag; pages are disposed so their
		/// printable controls are released.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposed) return;

			if (disposing)
			{
				printFont.Dispose();
				titleFont.Dispose();
				footerFont.Dispose();
				if (textPages != null)
				{
					foreach (TextPage textPage in textPages)
					{
						textPage.Dispose();
					}
					textPages.Clear();
				}
			}

			disposed = true;
		}

		/// <summary>
		/// The preview dialog raises the document's PrintPage events itself to render the pages, so
		/// no explicit Print call is needed here.
		/// </summary>
		public void PreviewAndPrint(IWin32Window owner)
		{
			using (PrintDocument document = new PrintDocument())
			{
				document.PrintPage += new PrintPageEventHandler(document_PrintPage);
				document.DocumentName = documentName;
				using (MyPreviewDialog preview = new MyPreviewDialog())
				{
					preview.Document = document;
					preview.ShowDialog(owner);
				}
			}
		}

		public void ConfigureAndPrint(IWin32Window owner)
		{
			using (PrintDocument document = new PrintDocument())
			{
				document.PrintPage += new PrintPageEventHandler(document_PrintPage);
				document.DocumentName = documentName;
				using (PrintDialog printDialog = new PrintDialog())
				{
					printDialog.Document = document;

					if (printDialog.ShowDialog(owner) == DialogResult.OK)
					{
						try
						{
							document.Print();
						}
						catch (Exception ex)
						{
							// Clearing the pages after a failed print makes the next attempt build
							// a fresh layout instead of resuming a half-walked enumerator.
							textPages = null;
							MessageBox.Show(owner, ex.Message, documentName, MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
					}
				}
			}
		}

		/// <summary>
		/// Lays out all sections, then the optional GPS statistics block, into pages sized to the
		/// printer margins, and finally stamps each page with a footer that carries its page
		/// number.
		/// </summary>
		private List<TextPage> buildPages(PrintPageEventArgs e)
		{
			RectangleF margin = e.MarginBounds;

			// Reserves one and a half lines at the bottom of every page for the footer that
			// document_PrintPage draws later.
			margin.Height -= printFont.Height * 1.5F;

			// The value column starts after the widest item name across all sections plus the
			// width of "--", so every value lines up at the same offset.
			float columnPos = 0;
			foreach (KeyValuePair<string, List<PrintItem>> subSection in sections)
			{
				foreach (PrintItem printItem in subSection.Value)
				{
					SizeF nameSize = e.Graphics.MeasureString(printItem.Name, printFont);
					if (nameSize.Width > columnPos) columnPos = nameSize.Width;
				}
			}
			columnPos += e.Graphics.MeasureString("--", printFont).Width;

			List < TextPage > newTextPages = new List<TextPage>();
			TextPage page = new TextPage(e.Graphics, margin, columnPos,printFont);
			newTextPages.Add(page);

			// TextLine.layout puts every Right item at the right edge, so the two small right-hand
			// texts share that edge and are kept apart vertically: one sits at the bottom and one
			// at the top of the taller title line.
			TextLine header = new TextLine();
			TextItem item;
			if (documentCreator != null && documentCreator.Length > 0)
			{
				header.Add(item = new TextItem(TextItem.Align.Right, footerFont, F.S("print_config.header.printed_by.format", "Printed By: {name}").FormatWith(new { name = documentCreator })));
				   item.valignment = TextItem.VAlign.Bottom;
			}
			header.Add(item = new TextItem(TextItem.Align.Right, footerFont, F.S("print_config.header.printed_on.format", "Printed: {datetime}").FormatWith(new {datetime= DateTime.Now.ToString("f")})));
			item.valignment = TextItem.VAlign.Top;
			header.Add(new TextItem(TextItem.Align.Left, titleFont, F.S("print_config.header", "Clock Configuration")));
			page.AddLine(header);

			foreach (KeyValuePair<string, List<PrintItem>> subSection in sections)
			{
				TextLine subHeader = null;
				string subHeaderString = subSection.Key;
				string prevAttribute = null;
				int i = 0;
				// i only advances when a line fits; otherwise a new page is started and the same
				// item is tried again, sometimes after stepping back.
				while (i < subSection.Value.Count)
				{
					PrintItem printItem = subSection.Value[i];
					// A section header is added before the first item of a section and again at
					// the top of every page the section spills onto.
					if (subHeader == null)
					{
						subHeader = new TextLine();
						subHeader.Underline = true;
						subHeader.ExtraSpace = true;
						subHeader.Add(new TextItem(TextItem.Align.Left, printFont, subHeaderString));

						if (page.AddLine(subHeader))
						{
							// When a page break fell inside a group, a "Continued" label naming
							// the group heading is printed under the new page's section header.
							if(prevAttribute != null && char.IsWhiteSpace(printItem.Name[0]))
							{
								TextLine label = new TextLine();
								label.Add(new TextItem(TextItem.Align.Left, printFont, prevAttribute + " - " + F.S("print_config.label.continued", "Continued")));
								page.AddLine(label);
							}
						}
						else
						{
							// The header did not fit, so it is dropped and the loop retries on a
							// fresh page without advancing i.
							subHeader = null;

							page = new TextPage(e.Graphics, margin, columnPos, printFont);
							newTextPages.Add(page);
							continue;
						}
					}
					TextLine line = new TextLine(printFont, subSection.Value[i].Name, subSection.Value[i].Value);
					if(!page.AddLine(line))
					{
						// If fewer than three items of the section made it onto the page, the
						// header and those i items are taken back off and the whole section
						// restarts on the next page; for i = 2 that removes three lines.
						if (i < 3)
						{
							page.RemoveRange(page.Count - (i + 1), i + 1);
							prevAttribute = null;
							i = 0;
						}
						else
						{
							// When the line just before the break was a group heading, it is
							// pulled back off the page and i steps back so the heading moves with
							// its first child.
							if (prevAttribute != null && subSection.Value[i - 1].Name == prevAttribute)
							{
								page.RemoveAt(page.Count - 1);
								i--;
							}
							subHeaderString = subSection.Key + " - " + F.S("print_config.label.continued", "Continued");
						}
						subHeader = null;

						page = new TextPage(e.Graphics, margin, columnPos, printFont);
						newTextPages.Add(page);
					}
					else
					{
						// An item whose name starts with whitespace belongs to the group above;
						// the non-indented item before such children is treated as the group
						// heading.
						if (!char.IsWhiteSpace(printItem.Name[0]))
						{
							if (i + 1 < subSection.Value.Count && char.IsWhiteSpace(subSection.Value[i+1].Name[0]))
							{
								prevAttribute = printItem.Name;
								line[0].alignment = TextItem.Align.Left;
								// A group heading prints only its name, so its value item is
								// removed after it has been placed.
								line.RemoveAt(line.Count - 1);
							}
							else
							{
								prevAttribute = null;
							}
						}
						i++;
					}
				}
			}
			// Duration stays zero without a logger, which keeps the statistics block below, which
			// uses the logger freely, from running when there is none.
			TimeSpan duration = TimeSpan.FromSeconds(0);
			if (gpsDataLogger != null)
			{
				if (gpsDataLogger.TestCompleted)
				{
					duration = gpsDataLogger.testEnd - gpsDataLogger.testStarted;
				}
				else if (gpsDataLogger.TestInProgress)
				{
					duration = gpsDataLogger.lastSample - gpsDataLogger.testStarted;
				}
			}

			if (duration.TotalSeconds >= 2)
			{
				// Each pair is a label and its formatted value; the labels also set the value
				// column for the statistics lines.
				List<KeyValuePair<string, string>> statList = new List<KeyValuePair<string, string>>();
				statList.Add(new KeyValuePair<string, string>(
					F.S("print_config.label.gps_stat_test_started", "Test Started"),
					gpsDataLogger.testStarted.ToString()));
				if (gpsDataLogger.TestCompleted)
				{
					statList.Add(new KeyValuePair<string, string>(
						F.S("print_config.label.gps_stat_test_duration", "Test ran for"),
						durationString(duration)));
				}
				else
				{
					statList.Add(new KeyValuePair<string, string>(
						F.S("print_config.label.gps_stat_test_ongoing", "Test had been running for"),
						durationString(duration)));
				}

				// DateTime.MinValue marks that no run of zero usable satellites was recorded,
				// which prints as "none".
				if (gpsDataLogger.maxZeroRunStarted == DateTime.MinValue)
				{
					statList.Add(new KeyValuePair<string, string>(
						F.S("print_config.label.zero_sats_period", "Longest period with zero usable satellites"),
						F.S("print_config.value.none", "none")));
				}
				else
				{
					statList.Add(new KeyValuePair<string, string>(
						F.S("print_config.label.zero_sats_period", "Longest period with zero usable satellites"),
						F.S("print_config.zero_sats.value.format", "{span}, starting {started}").FormatWith(new
						{
							span = gpsDataLogger.MaxZeroRunSpanText,
							started = gpsDataLogger.maxZeroRunStarted.ToString()
						})));
				}
				statList.Add(new KeyValuePair<string, string>(
					F.S("print_config.label.average_sn", "Average signal strength of usable satellites"),
					string.Format(
						"{0:F} ({1})",
						gpsDataLogger.signalToNoiseAverage,
						StrengthBar.strengthComment(gpsDataLogger.signalToNoiseAverage))));

				//Work out size required for the data
				double requiredColumnPos = 0;
				double requiredHeight = 0;
				foreach (KeyValuePair<string, string> statPair in statList)
				{
					SizeF size = e.Graphics.MeasureString(statPair.Key, printFont);
					if (size.Width > requiredColumnPos) requiredColumnPos = size.Width;
					requiredHeight += size.Height;
				}
				requiredColumnPos += e.Graphics.MeasureString("--", printFont).Width;
				
				// The sky chart is a square half the margin width; with a 650 unit wide margin it
				// is 325 by 325.
				SkyChart printSkyChart = new SkyChart(true);
				printSkyChart.Font = printFont;
				printSkyChart.Width = (int)Math.Floor(margin.Width/2);
				printSkyChart.Height = printSkyChart.Width;

				// The block needs room for the chart, the statistics text and about three and a
				// half extra lines for headers and spacing; if that would pass the bottom margin,
				// it starts on a new page.
				if (page.linePos + printSkyChart.Height + 3.5*printFont.GetHeight(e.Graphics) + requiredHeight > margin.Bottom)
				{
					page = new TextPage(e.Graphics, margin, columnPos, printFont);
					newTextPages.Add(page);
				}

				//Draw a divider title line (the last section header and statistics)
				TextLine subHeader = new TextLine();
				subHeader.Underline = true;
				subHeader.ExtraSpace = true;
				// The statistics header reuses the key of the last section in the list.
				subHeader.Add(new TextItem(TextItem.Align.Left, printFont, sections.Last().Key + " - " + F.S("print_config.label.statistics", "Statistics")));
				page.AddLine(subHeader);


				// Adds a line of space below the header before the charts are placed at the new
				// line position.
				page.linePos += printFont.GetHeight(e.Graphics);
				page.controls = new List<IPrintableControl>();

				printSkyChart.Top = (int)Math.Ceiling(page.linePos);
				printSkyChart.Left = (int)Math.Ceiling(margin.Left);
				printSkyChart.ShowSatellites = false;
				printSkyChart.ShowTrails = true;
				page.controls.Add(printSkyChart);

				PrintableSatellitePie printSatellitePie = new PrintableSatellitePie();
				printSatellitePie.Font = printFont;
				// The satellite pie takes the rest of the margin width, is right-aligned and
				// square, so the two charts sit side by side at the same top.
				printSatellitePie.Width = (int)Math.Floor(margin.Width - printSkyChart.Width);
				printSatellitePie.Left = (int)Math.Floor(margin.Right - printSatellitePie.Width);
				printSatellitePie.Top = printSkyChart.Top;
				printSatellitePie.Height = printSatellitePie.Width;
				
				page.controls.Add(printSatellitePie);

				printSatellitePie.setFromDataLogger(gpsDataLogger);
				printSkyChart.SetFromDataLogger(gpsDataLogger);

				// Text continues one line below the charts, since the charts are drawn by
				// document_PrintPage and not as text lines.
				page.linePos = printSkyChart.Top + printSkyChart.Height + printFont.GetHeight(e.Graphics);
				
				// Statistics use their own value column, worked out above from their label widths.
				page.columnPos = (float)requiredColumnPos;
				int i = 0;
				while (i < statList.Count)
				{
					KeyValuePair<string, string> statPair = statList[i];
					TextLine line = new TextLine();
					if (statPair.Value == null)
					{
						line.Add(new TextItem(TextItem.Align.Left, printFont, statPair.Key));
						line.Add(new TextItem(TextItem.Align.Right, printFont, documentName));
						line.Underline = true;
					}
					else
					{
						line.Add(new TextItem(TextItem.Align.Left, printFont, statPair.Key));
						line.Add(new TextItem(TextItem.Align.Value, printFont, statPair.Value));
					}
					if (!page.AddLine(line))
					{
						page = new TextPage(e.Graphics, margin, columnPos, printFont);
						newTextPages.Add(page);
					}
					else
					{
						i++;
					}
				}
			}

			// Footers are added last because "Page n of m" needs the final page count, e.g. "Page
			// 2 of 3".
			int pageCount = 0;
			foreach (TextPage readyPage in newTextPages)
			{
				TextLine footer = new TextLine();
				footer.Add(new TextItem(TextItem.Align.Left, footerFont, F.S("print_config.footer.docname.format", "Clock Configuration: {docname}").FormatWith(new { docname = documentName })));
				footer.Add(new TextItem(TextItem.Align.Right, footerFont, F.S("print_config.footer.page.format", "Page {current} of {max}").FormatWith(new { current = ++pageCount, max = newTextPages.Count() })));
				footer.Overline = true;
				readyPage.footer = footer;
			}
			return newTextPages;
		}

		private void GPSStat(TextPage page,string text)
		{
			TextLine line = new TextLine();
			line.Add(new TextItem(TextItem.Align.Left, null, text));
			page.AddLine(line);
		}

		/// <summary>
		/// Builds a readable duration; with the English texts in the calls, 3725 seconds gives "1
		/// hour, 02 minutes, and 05 seconds.", and 45 seconds gives "45 seconds.".
		/// </summary>
		private static string durationString(TimeSpan duration)
		{
			StringBuilder builder = new StringBuilder();
			// Whole hours come from TotalHours, so a duration over a day still shows as hours,
			// such as 26 hours.
			if (duration.TotalHours >= 1)
			{
				builder.AppendFormat("{0} {1}, ", (int)Math.Floor(duration.TotalHours), duration.TotalHours >= 2 ? F.S("print_config.unit.hours", "hours") : F.S("print_config.unit.hour", "hour"));
			}

			if (duration.TotalMinutes >= 1)
			{
				// Minutes and seconds print with two digits, and the singular word is used when
				// the count is one or less, including zero.
				builder.AppendFormat("{0:D2} {1}, {2} ", duration.Minutes, duration.Minutes > 1 ? F.S("print_config.unit.minutes", "minutes") : F.S("print_config.unit.minute", "minute"), F.S("print_config.label.juration.joiner", "and"));
			}

			builder.AppendFormat("{0:D2} {1}.", duration.Seconds, duration.Seconds > 1 ? F.S("print_config.unit.seconds", "seconds") : F.S("print_config.unit.second", "second"));
			return builder.ToString();
		}
		/// <summary>
		/// One piece of text on a line, with its alignment and the bounds and rule positions filled
		/// in by TextLine.layout.
		/// </summary>
		private class TextItem
		{
			public enum Align
			{
				Center,
				Left,
				/// <summary>
				/// Value items start at the page's value column rather than at the left margin.
				/// </summary>
				Value,
				Right,
			}
			public enum VAlign
			{
				Center,
				Top,
				Bottom,
			}

			public RectangleF bounds;
			public float underlinePos;
			public float overlinePos;
			public Font font;
			public Align alignment;
			public VAlign valignment;
			public string value;

			public TextItem(Align align, Font font, string value)
			{
				alignment = align;
				this.font = font;
				this.value = value;
				valignment = VAlign.Top;
			}
		}

		/// <summary>
		/// A row of items laid out together; its height is the tallest item, and the rule flags
		/// choose which lines printLine draws.
		/// </summary>
		private class TextLine : List<TextItem>
		{
			public float underlinePos;
			public float overlinePos;
			public float linkPos;
			public bool Underline { get; set; }
			public bool Overline { get; set; }
			public bool Link { get; set; }
			public bool ExtraSpace { get; set; }

			public TextLine()
			{
				Underline = false;
				ExtraSpace = false;
			}

			public TextLine(Font font,string value) : this()
			{
				Add(new TextItem(TextItem.Align.Left, font, value));
			}

			public TextLine(Font font,string attribute, string value) : this()
			{
				Add(new TextItem(TextItem.Align.Left, font, attribute));
				Add(new TextItem(TextItem.Align.Value, font, value));
			}

			/// <summary>
			/// Positions each item at vertical position vPos and returns the line height; items
			/// with no font take defaultFont. lHPos and rHPos restart for each item, so every Left
			/// item starts at hPos and every Right item ends at the right edge.
			/// </summary>
			public float layout(Graphics context,Font defaultFont, float hPos, float vPos,float columnPos, float maxWidth)
			{
				float height = 0F;
				float lineDescender = 0;
				float topPos = float.MaxValue;
				foreach (TextItem item in this)
				{
					item.bounds.Y = vPos;
					if (item.font == null)
					{
						item.font = defaultFont;
					}
					SizeF requiredSize;
					float lHPos = hPos;
					float rHPos = hPos + maxWidth;
					// The descender is the part of the font height below the baseline: font height
					// times cell ascent over line spacing gives the ascent, and the remainder is
					// the descent.
					float lineGap = item.font.FontFamily.GetLineSpacing(item.font.Style);
					float lineAscent = item.font.FontFamily.GetCellAscent(item.font.Style);
					float thisDescender = item.font.GetHeight(context) * (lineAscent / lineGap);
					thisDescender = item.font.GetHeight(context) - thisDescender;
					if (item.alignment == TextItem.Align.Left)
					{
						item.bounds.X = lHPos;
						requiredSize = context.MeasureString(item.value, item.font, (int)Math.Floor(maxWidth));

						lHPos += requiredSize.Width;
					}
					else if (item.alignment == TextItem.Align.Value)
					{
						item.bounds.X = hPos + columnPos;
						// Value text wraps within the width left after the value column.
						requiredSize = context.MeasureString(item.value, item.font, (int)Math.Floor(maxWidth - columnPos));

						
					}
					else
					{
						requiredSize = context.MeasureString(item.value, item.font, (int)Math.Floor(maxWidth));
						if (item.alignment == TextItem.Align.Center)
						{
							item.bounds.X = hPos + ((maxWidth / 2) - (requiredSize.Width / 2));
						}
						else if (item.alignment == TextItem.Align.Right)
						{
							rHPos = item.bounds.X = rHPos - requiredSize.Width;
						}
					}
					item.bounds.Size = requiredSize;
					float extraGap = 0;
					// ExtraSpace pushes the items down by one descender, which leaves a gap above
					// section headers.
					if (ExtraSpace)
					{
						extraGap = thisDescender;
						item.bounds.Y += extraGap;
					}
					if (thisDescender > lineDescender)
					{
						lineDescender = thisDescender;
					}
					item.overlinePos = item.bounds.Top;
					if (item.overlinePos < topPos) topPos = item.overlinePos;

					// Rounding up after adding 0.5 puts the rule on a whole pixel just below the
					// baseline.
					item.underlinePos = (float)Math.Ceiling(item.bounds.Bottom - thisDescender + 0.5);
					
					if (requiredSize.Height + extraGap > height)
					{
						height = requiredSize.Height + extraGap;
					}
				}
				// The line's dotted leader and underline sit at the baseline of the font with the
				// largest descender.
				linkPos = vPos + height - lineDescender;
				underlinePos = (float)Math.Ceiling(vPos + height - lineDescender + 0.5);
				overlinePos = topPos;

				// Items shorter than the line are moved down for Bottom or Center alignment; Top
				// items stay at vPos.
				foreach (TextItem item in this)
				{
					if (item.bounds.Height < height)
					{
						switch (item.valignment)
						{
							case TextItem.VAlign.Bottom:
								item.bounds.Y += (height - item.bounds.Height);
								break;
							case TextItem.VAlign.Center:
								item.bounds.Y += (height / 2) - (item.bounds.Height / 2);
								break;
						}
					}
				}
				return height;
			}
		}

		/// <summary>
		/// One printed page: text lines, the printable controls drawn under them, and its footer;
		/// linePos is where the next line will go.
		/// </summary>
		private class TextPage : List<TextLine>, IDisposable 
		{
			private Graphics ctx;
			public RectangleF bounds;
			public TextLine footer;
			public float columnPos;
			public float linePos;
			/// <summary>
			/// Only set for the statistics page; it stays null on pages that carry text alone.
			/// </summary>
			public List<IPrintableControl> controls;
			public Font pageFont;
			private bool disposed;

			public TextPage(Graphics ctx, RectangleF bounds,float columnPos,Font pageFont)
			{
				this.columnPos = columnPos;
				this.bounds = bounds;
				linePos = bounds.Top;
				this.ctx = ctx;
				this.pageFont = pageFont;
			}
			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}

			protected virtual void Dispose(bool disposing)
			{
				if (disposed) return;

				if (disposing && controls != null)
				{
					foreach (IPrintableControl element in controls)
					{
						if (element is System.IDisposable)
						{
							(element as System.IDisposable).Dispose();
						}
					}
				}

				disposed = true;
			}

			/// <summary>
			/// Lays the line out at the current position and keeps it only if it ends inside the
			/// page; a false result leaves the page unchanged so the caller can retry the same line
			/// on a new page.
			/// </summary>
			public bool AddLine(TextLine line)
			{

				float height = line.layout(ctx, pageFont, bounds.Left, linePos,columnPos, bounds.Width);

				if (linePos + height > bounds.Bottom) return false;

				Add(line);
				linePos += height;
				return true;
			}
		}

		/// <summary>
		/// Draws a laid-out line in black; the underline runs across two thirds of the margin width
		/// and the overline across all of it.
		/// </summary>
		private	void printLine(TextLine line,Graphics ctx,System.Drawing.RectangleF bounds)
		{
			foreach (TextItem element in line)
			{
				ctx.DrawString(element.value, element.font, Brushes.Black, element.bounds);
			}
			if (line.Underline)
			{
				ctx.DrawLine(Pens.Black, bounds.Left, line.underlinePos, bounds.Right -(bounds.Width/3), line.underlinePos);
			}
			if (line.Overline)
			{
				ctx.DrawLine(Pens.Black, bounds.Left, line.overlinePos, bounds.Right, line.overlinePos);
			}
			// The dotted leader runs from the end of the first item to the current page's value
			// column, so it relies on currentPage pointing at the page being printed.
			if (line.Link)
			{
				using (var pen = new Pen(Color.Black))
				{
					pen.DashStyle = DashStyle.Dot;

					PointF p1 = new PointF(line.First().bounds.Right,line.linkPos);
					PointF p2 = new PointF(line.First().bounds.Left + currentPage.Current.columnPos, line.linkPos);
					ctx.DrawLine(pen, p1, p2);
				}

			}
		}
		
		/// <summary>
		/// Handles one page per event; the first event of a run builds every page, since the layout
		/// needs the printer's Graphics from the event arguments.
		/// </summary>
		private void document_PrintPage(object sender, PrintPageEventArgs e)
		{
			System.Drawing.RectangleF bounds = e.MarginBounds;

			if (textPages == null)
			{
				textPages = buildPages(e);
				currentPage = textPages.GetEnumerator();
				if (!currentPage.MoveNext()) return;
			}
		
			if(currentPage.Current.controls != null)
			{
				foreach(IPrintableControl control in currentPage.Current.controls)
				{
					// Each control is clipped to the right and bottom margins and skipped if
					// nothing of it is left.
					RectangleF bounds2 = new RectangleF(control.Left,control.Top,control.Width,control.Height);
					if (bounds2.Right > e.MarginBounds.Right)
					{
						bounds2.Width -= (bounds2.Right - e.MarginBounds.Right);
					}
					if (bounds2.Bottom > e.MarginBounds.Bottom)
					{
						bounds2.Height -= (bounds2.Bottom - e.MarginBounds.Bottom);
					}
					if (bounds2.Width > 0 && bounds2.Height > 0)
					{
						control.Print(e.Graphics, bounds2);
					}
				}
			}

			foreach (TextLine line in currentPage.Current)
			{
				printLine(line, e.Graphics, bounds);
			}
			if (currentPage.Current.footer != null)
			{
				// The footer is laid out once at the top only to measure its height, then again so
				// that its bottom meets the bottom margin.
				float height = currentPage.Current.footer.layout(e.Graphics, null, bounds.Left, 0, currentPage.Current.columnPos, bounds.Width);
				currentPage.Current.footer.layout(e.Graphics, null, bounds.Left, e.MarginBounds.Bottom - height, currentPage.Current.columnPos, bounds.Width);
				printLine(currentPage.Current.footer, e.Graphics, bounds);
			}

			// Asking for another page advances the shared enumerator, and the next PrintPage event
			// prints that page.
			e.HasMorePages = currentPage.MoveNext();

			if (!e.HasMorePages)
			{
				// Resetting here means a preview followed by a real print lays everything out
				// again for the new run.
				textPages = null;
			}
		}

		private class MyPreviewDialog : PrintPreviewDialog
		{
			public MyPreviewDialog()
			{
			}

			protected override void OnLoad(EventArgs e)
			{
				base.OnLoad(e);
			}

			private void printItem_Click(object sender, EventArgs e)
			{
				using (PrintDialog printDialog = new PrintDialog())
				{
					printDialog.Document = this.Document;
					if (printDialog.ShowDialog() == DialogResult.OK)
					{
						printDialog.Document.Print();
					}
				}
			}

			private void pageSetupItem_Click(object sender, EventArgs e)
			{
				using (PageSetupDialog pageSetupDialog = new PageSetupDialog())
				{
					pageSetupDialog.Document = this.Document;
					if (pageSetupDialog.ShowDialog() == DialogResult.OK)
					{
						this.PrintPreviewControl.InvalidatePreview();
					}
				}
			}
		}

		static private ResHelper F = new ResHelper("[find]SharedControls", true);
		
		/// <summary>
		/// Builds the list of print sections: a Unit Info section first, then one or more sections
		/// for each enabled tab.
		/// </summary>
		public static PrintSections GeneratePrintSections(List<UnitWindow.UserTabControl> tabs, KavSet config, Comms.ObjectMetadata metadata)
		{
			PrintSections newSections = new PrintSections();
			Solrenor.Config.ConfigTranslator configTranslator = new Solrenor.Config.ConfigTranslator(metadata, ValvaVia.Program.ObjectFormatters(), false, false, false, false);
			List<string> unitInfoKeys = new List<string>()
					{
						"system.unitname",
						"system.product_code",
						"snmp.sysDescr",
						"system.sub_device_index",
						"system.mac_address",
					};
			// Mirrors the constructor: the clock serial number is listed when present, otherwise
			// the plain serial number.
			if (config.ContainsKey("system.clock_serial_number"))
			{
				unitInfoKeys.Add("system.clock_serial_number");
			}
			else
			{
				unitInfoKeys.Add("system.serial_number");
			}
			List<PrintItem> unitInfo = new List<PrintItem>();


			unitInfo.AddRange(configTranslator.printSettings(unitInfoKeys, config, null));

			unitInfo.Add(new PrintItem(F.S("print_config.label.tool_version","Configuration tool version"), Application.ProductVersion));

			if (config.ContainsKey("config.warning"))
			{
				unitInfo.Add(new PrintItem(F.S("print_config.label.warning", "Warning"), config["config.warning"].String));
			}

			newSections.Add(new KeyValuePair<string, List<PrintItem>>(F.S("print_config.heading.unit_info", "Unit Info"),
												unitInfo));

			// Works on a copy of the configuration so that the friendly objects added for printing
			// and each tab's extra print settings go only into the copy.
			KavSet processedConfigInfo = new KavSet();
			processedConfigInfo.Set(config, false);
			ConfigTranslator.add_friendly_objects(processedConfigInfo, processedConfigInfo);
			SortedSet<string> processed = new SortedSet<string>();

			// All tabs add their extra print settings before any section is built, including tabs
			// that are disabled.
			foreach (Solrenor.UnitWindow.UserTabControl tab in tabs)
			{
				tab.GetAdditionalPrintConfig(processedConfigInfo);
			}

			foreach (Solrenor.UnitWindow.UserTabControl tab in tabs)
			{
				if (!tab.Enabled) continue;

				// Network tabs print one section per sub-tab, keyed "Tab;SubTab" so
				// GeneratePrintSection can split the heading.
				if (tab is Solrenor.UnitWindow.NetworkTab)
				{
					foreach (Solrenor.UnitWindow.UserTabControl subTab in tab.MySubTabs)
					{
						string key = tab.PanelName + ";" + subTab.PanelName;
						GeneratePrintSection(newSections, configTranslator, processedConfigInfo, processed, key, tab is Solrenor.UnitWindow.NetworkTab, subTab.GetPrintObjects());
					}
				}
				else
				{
					GeneratePrintSection(newSections, configTranslator, processedConfigInfo, processed, tab.PanelName, tab is Solrenor.UnitWindow.NetworkTab, tab.GetPrintObjects());
				}
			}

			ConfigTranslator.remove_friendly_objects(config);
			return newSections;
		}

		/// <summary>
		/// Splits a section's keys by sub-device index 0 to 5 and adds a section for each
		/// sub-device that has printable items; the processed set is shared by every call made by
		/// GeneratePrintSections.
		/// </summary>
		private static void GeneratePrintSection(PrintSections printData, ConfigTranslator cI, KavSet config, SortedSet<string> processed, string section, bool isNetwork, List<string> keys)
		{
			List<PrintItem> subSectionItems = new List<PrintItem>();
			bool[] isActiveSubDevice = { true, true, true, true, true, true };
			// A true soft_prp master flag for index 1 or 4 turns off sub-device slot 2 or 5, so
			// that sub-device gets no section.
			foreach (byte masterIndex in new byte[] { 1, 4 })
			{
				KavElement ele;
				if (config.TryGetValue(new Comms.ObjectName("eth.soft_prp.master", masterIndex).Full, out ele))
				{
					if (ele.Bool)
						isActiveSubDevice[masterIndex + 1] = false;
				}
			}

			// Changes the caller's list: keys missing from the configuration are dropped before
			// grouping.
			keys.RemoveAll(x => !config.ContainsKey(x));
			if (keys.Count > 0)
			{
				for (int d = 0; d < 6; d++)
				{
					if (!isActiveSubDevice[d]) continue;
					subSectionItems = new List<PrintItem>();
					IEnumerable<string> groupItems = keys.Where(x => new Comms.ObjectName(x).SubDeviceIndex == d);
					subSectionItems.AddRange(cI.printSettings(groupItems, config, processed));

					if (subSectionItems.Count > 0)
					{
						// groupItems is a lazy query over keys, so it is copied into a list before
						// keys is changed.
						foreach (string key in groupItems.ToList()) keys.Remove(key);

						foreach (PrintItem item in subSectionItems.Where(x => x.SubDevice != 0).ToList())
						{
							// Cuts everything up to and including the first ')' from names of
							// items on a sub-device other than 0; a name without ')' is kept whole
							// because IndexOf returns -1.
							item.Name = item.Name.Substring(item.Name.IndexOf(')') + 1).TrimStart();
						}
						cI.groupPrintSettings(subSectionItems);

						string subSectionHeader = section;
						string[] splitHeader = section.Split(';');
						// The heading takes the sub-device ID in brackets for network sections and
						// for any sub-device above 0, then adds " / SubTab" when the key holds
						// one, so "Network;Port" becomes "Network (id) / Port".
						if (isNetwork || d > 0)
						{
							subSectionHeader = string.Format("{0} ({1})", splitHeader.First(), Comms.ObjectName.subDeviceID(d));
						}
						if (splitHeader.Length > 1)
						{
							subSectionHeader += string.Format(" / {0}", splitHeader.Last());
						}
						printData.Add(new KeyValuePair<string, List<PrintItem>>(subSectionHeader, subSectionItems));
					}
				}
			}
		}
	}
}
