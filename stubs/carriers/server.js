// Stands in for the carriers' tracking pages that the shipment tracking (JqueryPageMethod.StoneTracking and
// StoneTrackingService, User/TrackDiamond.aspx) asks besides AlveLia, on 127.0.0.1:CARRIERS_PORT (8095):
// - FedEx's JSON tracking call (https://www.fedex.com/trackingCal/track?data={"TrackPackagesRequest":...}, Web.config
//   FedExTrackUrl): GET /trackingCal/track answers {"TrackPackagesResponse": {successful, errorList, packageList: [package]}}
//   with the package kept in CARRIERS_DIR (run/carriers)/fedex/<tracking number>.json (trackingNbr, scanEventList
//   [{date, time, status, scanLocation, scanDetails}], displayTotalLbsWgt, totalPieces, shipperRefList, serviceDesc,
//   specialHandlingServicesList, delToDesc, displayTotalWgt, packaging...); an unknown number gets FedEx's "cannot be
//   found" package error.
// - the JSONP proxy page that fetches Brinks' tracking page (https://jsonp-proxy.example/?url=https://www.brinksglobal.com/
//   TrackView.aspx?a=<tracking number>, Web.config JsonpProxyUrl): GET /?url=... answers the HTML kept in
//   CARRIERS_DIR/brinks/<tracking number>.html, or a "not found" page.
// - Yahoo's query service (YQL) that User/TrackDiamond.aspx asks for the same Brinks page (https://query.yahooapis.com/
//   v1/public/yql?q=select * from html where url='...TrackView.aspx?a=<no>' and xpath='//div[@class="ShipmentView"]',
//   Web.config YahooQueryUrl): GET /v1/public/yql answers YQL's XML, <query yahoo:count="n"><results> holding the divs of
//   that class in the kept page (or in the "not found" page).
// Every request is appended to CARRIERS_DIR/calls.log as one JSON line {time, carrier, trackingNumber, found}.
'use strict';
const http = require('http');
const fs = require('fs');
const path = require('path');

const PORT = Number(process.env.CARRIERS_PORT || 8095);
const DIR = path.resolve(process.env.CARRIERS_DIR || path.join(__dirname, '..', '..', 'run', 'carriers'));
fs.mkdirSync(DIR, { recursive: true });
const kept = (carrier, no, ext) => {
  const f = path.join(DIR, carrier, path.basename(no) + ext);
  return no && fs.existsSync(f) ? fs.readFileSync(f, 'utf8') : null;
};

// The <div class="cls"> elements of an HTML page (the YQL xpath //div[@class="cls"]), each up to its own </div>.
const divsOfClass = (html, cls) => {
  const out = [], tag = /<div\b[^>]*>|<\/div>/gi;
  let m, depth = 0, start = -1;
  while ((m = tag.exec(html))) {
    if (m[0][1] !== '/') {
      if (depth > 0) depth++;
      else if (new RegExp(`class=["']${cls.replace(/[^\w-]/g, '')}["']`).test(m[0])) { depth = 1; start = m.index; }
    } else if (depth > 0 && --depth === 0) out.push(html.slice(start, tag.lastIndex));
  }
  return out;
};

http.createServer((req, res) => {
  const url = new URL(req.url, 'http://127.0.0.1');
  let carrier, no, found, type = 'application/json', body;
  if (url.pathname === '/trackingCal/track') {
    carrier = 'fedex';
    try { no = JSON.parse(url.searchParams.get('data')).TrackPackagesRequest.trackingInfoList[0].trackNumberInfo.trackingNumber; } catch (e) { no = ''; }
    const pkg = kept(carrier, no, '.json');
    found = pkg !== null;
    body = JSON.stringify({ TrackPackagesResponse: { successful: true, errorList: [{ code: '0', message: 'Request was successfully processed.' }],
      packageList: [found ? Object.assign({ trackingNbr: no }, JSON.parse(pkg), { errorList: [{ code: '', message: '' }] })
        : { trackingNbr: no, errorList: [{ code: '1041', message: 'This tracking number cannot be found. Please check the number or contact the sender.' }] }] } });
  } else if (url.searchParams.has('url') || url.pathname === '/v1/public/yql') {
    carrier = 'brinks';
    const q = url.searchParams.get('q') || '';
    try { no = new URL(url.searchParams.get('url') || (q.match(/url='([^']*)'/) || [])[1]).searchParams.get('a') || ''; } catch (e) { no = ''; }
    const page = kept(carrier, no, '.html');
    found = page !== null;
    type = 'text/html; charset=utf-8';
    body = found ? page : `<html><body><div class="ShipmentView">Shipment ${no.replace(/[<&]/g, '')} not found.</div></body></html>`;
    if (url.pathname === '/v1/public/yql') {
      const divs = divsOfClass(body, (q.match(/@class="([^"]*)"/) || [])[1] || '');
      type = 'text/xml; charset=utf-8';
      body = `<?xml version="1.0" encoding="UTF-8"?>\n<query xmlns:yahoo="http://www.yahooapis.com/v1/base.rng" yahoo:count="${divs.length}" ` +
        `yahoo:created="${new Date().toISOString()}" yahoo:lang="en-US"><results>${divs.join('')}</results></query>`;
    }
  } else {
    res.writeHead(404);
    return res.end();
  }
  fs.appendFileSync(path.join(DIR, 'calls.log'), JSON.stringify({ time: new Date().toISOString(), carrier, trackingNumber: no, found }) + '\n');
  console.log(new Date().toISOString(), carrier, no, found ? 'found' : 'unknown');
  res.writeHead(200, { 'Content-Type': type });
  res.end(body);
}).listen(PORT, '127.0.0.1', () => console.log(`carriers' tracking stand-in on 127.0.0.1:${PORT}, shipments in ${DIR}`));
